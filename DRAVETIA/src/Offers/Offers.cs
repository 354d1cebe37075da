/*
 * Three enums describing an in-app purchase offer: the store it is sold in, its price currency and
 * its product kind. Each starts with UNKNOWN as its zero value, so a default or unset field reads
 * as UNKNOWN.
 */
namespace DRAVETIA.Offers {
 /// <summary>
    /// Store identifier.
    /// </summary>
    public enum StoreId {
        UNKNOWN,
        FACEBOOK,
        APPLE,
        GOOGLE,
        AMAZON,
        MICROSOFT,
    }

    /// <summary>
    /// Currency.
    /// </summary>
    public enum Currency {
        UNKNOWN,
        USD,
        EUR,
        JPY,
        GBP,
        AUD,
        CAD,
        CHF,
        CNY,
        SEK,
        NZD,
        MXN,
        SGD,
        HKD,
        NOK,
        KRW,
        TRY,
        RUB,
        INR,
        BRL,
        ZAR,
        ARS
    }

    /// <summary>
    /// Type of IAP.
    /// </summary>
    public enum ProductType {
        UNKNOWN,
        CONSUMABLE,
        NON_CONSUMABLE,
        SUBSCRIPTION
    }
}
