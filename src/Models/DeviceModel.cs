/*
 * Property bag describing one device's address, credentials, limits and sync state, with no
 * validation of its own.
 */
using System;

namespace ZenroZa.Models
{
    public class DeviceModel
    {
        public int DeviceID { get; set; }
        public int TWDeviceManufacturerID { get; set; }
        public string Title { get; set; }
        public string IP { get; set; }
        public bool SSL { get; set; }
        /// <summary>
        /// Nullable, unlike DeviceID and DeviceLimit, so an absent port stays null instead of
        /// defaulting to 0.
        /// </summary>
        public int? Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public int DeviceLimit { get; set; }
        public string Details { get; set; }
        public bool Active { get; set; }
        public DateTime? LastSynced { get; set; }
        public string TimeZone { get; set; }
        public string TimeZoneOffset { get; set; }
        public bool HasAccessControl { get; set; }
    }

}
