/*
 * Defines the order and fruit view models; an order exposes its fruit's text through null-guarded
 * read-only properties.
 */
namespace ProjectXEDWeb.ViewModels.Order
{
    public class Order : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string FruitID { get; set; }
        public Fruit Fruit { get; set; }
        public override string ToString()
        {
            return this.Fruit == null ? string.Empty : this.Fruit.ToString();
        }
        public string FruitCategory { get { return this.Fruit == null ? string.Empty : this.Fruit.Category; } }
        public string FruitLabel { get { return this.Fruit == null ? string.Empty : this.Fruit.Label; } }
    }
    [System.Serializable()]
    public class Fruit : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string Name { get; set; }
        public string IDCode { get; set; }
        public string Category { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// Formats as IDCode - Name, so A1 and Apple give "A1 - Apple"; Trim only strips outer
        /// spaces, so a missing IDCode leaves "- Apple".
        /// </summary>
        public string Label { get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1}", this.IDCode, this.Name).Trim(); } }
    }
}
