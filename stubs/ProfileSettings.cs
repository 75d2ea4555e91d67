// Stand-in for the billing client's item details: the price from the store's catalog.
public class ProfileSettings
{
    private readonly string price;

    public ProfileSettings(string price)
    {
        this.price = price;
    }

    public string GetTextOrDefault(bool localized, string fallback)
    {
        return string.IsNullOrEmpty(price) ? fallback : price;
    }
}
