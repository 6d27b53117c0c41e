namespace ClawMachine
{
    /// <summary>
    /// The machine's front panel as the machine screen shows it: which machine, its name, the cost to
    /// play and its colour, and whether the gold currency is on (the text "true").
    /// </summary>
    public partial class FrontPanelData
    {
        public string id;
        public string displayname;
        public string amount;
        public string currencycolor;
        public string goldEnabled;
    }
}
