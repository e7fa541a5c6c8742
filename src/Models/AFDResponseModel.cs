/*
 * Pairs a row count with a last NSR value, both set through the constructor and writable
 * afterwards.
 */
namespace ZenroZa.Models
{
    internal class AFDResponseModel
    {
        public AFDResponseModel(int rowsCount, int lastNSR)
        {
            RowsCount = rowsCount;
            LastNSR = lastNSR;
        }
        public int RowsCount { get; set; }
        public int LastNSR { get; set; }
    }
}
