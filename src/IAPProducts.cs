/// <summary>
/// Store ids of the real-money products.
/// </summary>
public static class IAPProducts
{
    public const string PRODUCT_NO_ADS = "no_ads";
    public const string PRODUCT_SHARDS_PACK = "shardspack";
    public const string PRODUCT_EXPLORER_PACKAGE = "explorer_package";
    public const string PRODUCT_COLLECTOR_PACKAGE = "collector_package";
    public const string PRODUCT_WORLD3 = "world3";
}
