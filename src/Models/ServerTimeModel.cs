/*
 * Internal wrapper around one DateTime value; unset, it holds DateTime.MinValue.
 */
using System;

namespace ZenroZa.Models
{
    internal class ServerTimeModel
    {
        public DateTime DateTime { get; set; }
    }
}
