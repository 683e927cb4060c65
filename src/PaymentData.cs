/// <summary>
/// Price record holding a numeric price, its display string and currency text; the ": this()" call
/// initializes the struct so its auto-property setters can be used in the constructor.
/// </summary>
public struct PaymentData {
    public PaymentData(float _Price, string _PriceString, string _Currency) : this() {
        Price = _Price;
        PriceString = _PriceString;
        Currency = _Currency;
    }

    public float Price { get; private set; }
    public string PriceString { get; private set; }
    public string Currency { get; private set; }
}
