/*
 * Internal pair of integers, Token and Total, both defaulting to zero.
 */
namespace ZenroZa.Models
{
    internal class FaceInfoModel
    {
        public int Token { get; set; }
        public int Total { get; set; }
    }
}
