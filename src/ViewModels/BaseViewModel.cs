using System;

namespace ProjectXEDWeb.ViewModels
{
    /// <summary>
    /// What every view model carries: a string key, the audit times and the soft-delete flag.
    /// </summary>
    public class BaseViewModel
    {
        public string Id { get; set; }
        public DateTimeOffset? CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public bool Deleted { get; set; }

        public static string NewId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A new id whose first character is a letter, for places that cannot take a leading digit.
        /// </summary>
        public static string NewIdStartingWithAlpha()
        {
            return "a" + Guid.NewGuid().ToString("N");
        }
    }
}
