/*
 * Holds two fixed currency tables and formats store prices using the second one.
 * CurrencyDefinition pairs a currency's descriptive name and three-letter code with its display
 * symbol. PurchaseCurrency describes how a price string is decorated, as text placed before and
 * after the number. FormatPurchaseCurrency looks up a code case-insensitively in the purchase
 * table and wraps the given price in that entry's prefix and suffix; an unknown code falls back to
 * the code followed by the price. The price comes in as text that is already formatted, so no
 * number formatting, rounding or separator handling happens here.
 */
using System.Collections.Generic;

public static class CurrencyHelper
{
    /// <summary>
    /// Plain record for one currency: a descriptive title, the three-letter code and the symbol
    /// usually shown with amounts. All fields are public and can be changed after construction.
    /// </summary>
    public class CurrencyDefinition
    {
        public string title;
        public string code;
        public string symbol;

        /// <summary>
        /// Stores the three strings exactly as given, with no validation, trimming or case change.
        /// </summary>
        public CurrencyDefinition(string pTitle, string pCode, string pSymbol)
        {
            title = pTitle;
            code = pCode;
            symbol = pSymbol;
        }
    }

    /// <summary>
    /// Describes how a price is shown in a store: the prefix goes before the number and the suffix
    /// after it, and either one may be empty. Any spacing is part of the strings themselves, as in
    /// "HK$ " or " kr", so the formatter adds no spaces of its own.
    /// </summary>
    public class PurchaseCurrency
    {
        public string title;
        public string code;
        public string prefix;
        public string suffix;

        /// <summary>
        /// Stores the four strings as given; pass string.Empty rather than null for the side that
        /// has no text, as every table entry does.
        /// </summary>
        public PurchaseCurrency(string pTitle, string pCode, string pPrefix, string pSuffix)
        {
            title = pTitle;
            code = pCode;
            prefix = pPrefix;
            suffix = pSuffix;
        }
    }

    /// <summary>
    /// Reference table of currency names, codes and symbols. Many currencies share a symbol such as
    /// "$" or "£", so a symbol alone does not identify a currency and the code is the field that
    /// tells them apart. The readonly modifier only stops the array reference from being replaced;
    /// the entries and their fields can still be changed at runtime.
    /// </summary>
    private static readonly CurrencyDefinition[] CURRENCIES = new CurrencyDefinition[]{
        new CurrencyDefinition("Albania Lek", "ALL", "Lek"),
        new CurrencyDefinition("Afghanistan Afghani", "AFN", "؋"),
        new CurrencyDefinition("Argentina Peso", "ARS", "$"),
        new CurrencyDefinition("Aruba Guilder", "AWG", "ƒ"),
        new CurrencyDefinition("Australia Dollar", "AUD", "$"),
        new CurrencyDefinition("Azerbaijannew Manat", "AZN", "ман"),
        new CurrencyDefinition("Bahamas Dollar", "BSD", "$"),
        new CurrencyDefinition("Barbados Dollar", "BBD", "$"),
        new CurrencyDefinition("Belarus Ruble", "BYR", "p."),
        new CurrencyDefinition("Belize Dollar", "BZD", "BZ$"),
        new CurrencyDefinition("Bermuda Dollar", "BMD", "$"),
        new CurrencyDefinition("Bolivia Boliviano", "BOB", "$b"),
        new CurrencyDefinition("Bosnia and Herzegovina Convertible Marka", "BAM", "KM"),
        new CurrencyDefinition("Botswana Pula", "BWP", "P"),
        new CurrencyDefinition("Bulgaria Lev", "BGN", "лв"),
        new CurrencyDefinition("Brazil Real", "BRL", "R$"),
        new CurrencyDefinition("Brunei Darussalam Dollar", "BND", "$"),
        new CurrencyDefinition("Cambodia Riel", "KHR", "៛"),
        new CurrencyDefinition("Canada Dollar", "CAD", "$"),
        new CurrencyDefinition("Cayman Islands Dollar", "KYD", "$"),
        new CurrencyDefinition("Chile Peso", "CLP", "$"),
        new CurrencyDefinition("China Yuan Renminbi", "CNY", "¥"),
        new CurrencyDefinition("Colombia Peso", "COP", "$"),
        new CurrencyDefinition("Costa Rica Colon", "CRC", "₡"),
        new CurrencyDefinition("Croatia Kuna", "HRK", "kn"),
        new CurrencyDefinition("Cuba Peso", "CUP", "₱"),
        new CurrencyDefinition("Czech Republic Koruna", "CZK", "Kč"),
        new CurrencyDefinition("Denmark Krone", "DKK", "kr"),
        new CurrencyDefinition("Dominican Republic Peso", "DOP", "RD$"),
        new CurrencyDefinition("East Caribbean Dollar", "XCD", "$"),
        new CurrencyDefinition("Egypt Pound", "EGP", "£"),
        new CurrencyDefinition("El Salvador Colon", "SVC", "$"),
        new CurrencyDefinition("Estonia Kroon", "EEK", "kr"),
        new CurrencyDefinition("Euro Member Countries", "EUR", "€"),
        new CurrencyDefinition("Falkland Islands (Malvinas) Pound", "FKP", "£"),
        new CurrencyDefinition("Fiji Dollar", "FJD", "$"),
        new CurrencyDefinition("Ghana Cedi", "GHC", "¢"),
        new CurrencyDefinition("Gibraltar Pound", "GIP", "£"),
        new CurrencyDefinition("Guatemala Quetzal", "GTQ", "Q"),
        new CurrencyDefinition("Guernsey Pound", "GGP", "£"),
        new CurrencyDefinition("Guyana Dollar", "GYD", "$"),
        new CurrencyDefinition("Honduras Lempira", "HNL", "L"),
        new CurrencyDefinition("Hong Kong Dollar", "HKD", "$"),
        new CurrencyDefinition("Hungary Forint", "HUF", "Ft"),
        new CurrencyDefinition("Iceland Krona", "ISK", "kr"),
        new CurrencyDefinition("India Rupee", "INR", "Rp"),
        new CurrencyDefinition("Indonesia Rupiah", "IDR", "Rp"),
        new CurrencyDefinition("Iran Rial", "IRR", "﷼"),
        new CurrencyDefinition("Isle of Man Pound", "IMP", "£"),
        new CurrencyDefinition("Israel Shekel", "ILS", "₪"),
        new CurrencyDefinition("Jamaica Dollar", "JMD", "J$"),
        new CurrencyDefinition("Japan Yen", "JPY", "¥"),
        new CurrencyDefinition("Jersey Pound", "JEP", "£"),
        new CurrencyDefinition("Kazakhstan Tenge", "KZT", "лв"),
        new CurrencyDefinition("Korea (North) Won", "KPW", "₩"),
        new CurrencyDefinition("Korea (South) Won", "KRW", "₩"),
        new CurrencyDefinition("Kyrgyzstan Som", "KGS", "лв"),
        new CurrencyDefinition("Laos Kip", "LAK", "₭"),
        new CurrencyDefinition("Latvia Lat", "LVL", "Ls"),
        new CurrencyDefinition("Lebanon Pound", "LBP", "£"),
        new CurrencyDefinition("Liberia Dollar", "LRD", "$"),
        new CurrencyDefinition("Lithuania Litas", "LTL", "Lt"),
        new CurrencyDefinition("Macedonia Denar", "MKD", "ден"),
        new CurrencyDefinition("Malaysia Ringgit", "MYR", "RM"),
        new CurrencyDefinition("Mauritius Rupee", "MUR", "₨"),
        new CurrencyDefinition("Mexico Peso", "MXN", "$"),
        new CurrencyDefinition("Mongolia Tughrik", "MNT", "₮"),
        new CurrencyDefinition("Mozambique Metical", "MZN", "MT"),
        new CurrencyDefinition("Namibia Dollar", "NAD", "$"),
        new CurrencyDefinition("Nepal Rupee", "NPR", "₨"),
        new CurrencyDefinition("Netherlands Antilles Guilder", "ANG", "ƒ"),
        new CurrencyDefinition("New Zealand Dollar", "NZD", "$"),
        new CurrencyDefinition("Nicaragua Cordoba", "NIO", "C$"),
        new CurrencyDefinition("Nigeria Naira", "NGN", "₦"),
        new CurrencyDefinition("Korea (North) Won", "KPW", "₩"),
        new CurrencyDefinition("Norway Krone", "NOK", "kr"),
        new CurrencyDefinition("Oman Rial", "OMR", "﷼"),
        new CurrencyDefinition("Pakistan Rupee", "PKR", "₨"),
        new CurrencyDefinition("Panama Balboa", "PAB", "B/."),
        new CurrencyDefinition("Paraguay Guarani", "PYG", "Gs"),
        new CurrencyDefinition("Peru Nuevo Sol", "PEN", "S/."),
        new CurrencyDefinition("Philippines Peso", "PHP", "₱"),
        new CurrencyDefinition("Poland Zloty", "PLN", "zł"),
        new CurrencyDefinition("Qatar Riyal", "QAR", "﷼"),
        new CurrencyDefinition("Romanianew Leu", "RON", "lei"),
        new CurrencyDefinition("Russia Ruble", "RUB", "руб"),
        new CurrencyDefinition("Saint Helena Pound", "SHP", "£"),
        new CurrencyDefinition("Saudi Arabia Riyal", "SAR", "SR"),
        new CurrencyDefinition("Serbia Dinar", "RSD", "Дин."),
        new CurrencyDefinition("Seychelles Rupee", "SCR", "₨"),
        new CurrencyDefinition("Singapore Dollar", "SGD", "$"),
        new CurrencyDefinition("Solomon Islands Dollar", "SBD", "$"),
        new CurrencyDefinition("Somalia Shilling", "SOS", "S"),
        new CurrencyDefinition("South Africa Rand", "ZAR", "R"),
        new CurrencyDefinition("Korea (South) Won", "KRW", "₩"),
        new CurrencyDefinition("Sri Lanka Rupee", "LKR", "₨"),
        new CurrencyDefinition("Sweden Krona", "SEK", "kr"),
        new CurrencyDefinition("Switzerland Franc", "CHF", "CHF"),
        new CurrencyDefinition("Suriname Dollar", "SRD", "$"),
        new CurrencyDefinition("Syria Pound", "SYP", "£"),
        new CurrencyDefinition("Taiwannew Dollar", "TWD", "NT$"),
        new CurrencyDefinition("Thailand Baht", "THB", "฿"),
        new CurrencyDefinition("Trinidad and Tobago Dollar", "TTD", "TT$"),
        new CurrencyDefinition("Turkey Lira", "TRY", "₤"),
        new CurrencyDefinition("Turkey Lira", "TRL", "₤"),
        new CurrencyDefinition("Tuvalu Dollar", "TVD", "$"),
        new CurrencyDefinition("Ukraine Hryvnia", "UAH", "₴"),
        new CurrencyDefinition("United Kingdom Pound", "GBP", "£"),
        new CurrencyDefinition("United States Dollar", "USD", "$"),
        new CurrencyDefinition("Uruguay Peso", "UYU", "$U"),
        new CurrencyDefinition("Uzbekistan Som", "UZS", "лв"),
        new CurrencyDefinition("Venezuela Bolivar", "VEF", "Bs"),
        new CurrencyDefinition("Viet Nam Dong", "VND", "₫"),
        new CurrencyDefinition("Yemen Rial", "YER", "﷼"),
        new CurrencyDefinition("Zimbabwe Dollar", "ZWD", "Z$")
        };

        /// <summary>
        /// Currencies recognised by FormatPurchaseCurrency, searched from the top with the first
        /// match winning. Prefix entries put their text before the price and suffix entries put it
        /// after, usually with a leading space: EUR turns "9.99" into "9.99 €" and HKD turns it
        /// into "HK$ 9.99". Adding a currency means adding an entry here with its code, and with
        /// the spacing written into the prefix or suffix.
        /// </summary>
        private static readonly PurchaseCurrency[] PURCHASE_CURRENCIES = new PurchaseCurrency[] {
            new PurchaseCurrency("U.S.", "USD", "$", string.Empty),
            new PurchaseCurrency("Mexico", "MXN", "$", string.Empty),
            new PurchaseCurrency("Canada", "CAD", "$", string.Empty),
            new PurchaseCurrency("European Union", "EUR", string.Empty, " €"),
            new PurchaseCurrency("Sweden", "SEK", string.Empty, " kr"),
            new PurchaseCurrency("Denmark", "DKK", string.Empty, " kr"),
            new PurchaseCurrency("Norway", "NOK", string.Empty, " kr"),
            new PurchaseCurrency("Switzerland", "CHF", "CHF", string.Empty),
            new PurchaseCurrency("Australia", "AUD", "$", string.Empty),
            new PurchaseCurrency("New Zealand", "NZD", "$", string.Empty),
            new PurchaseCurrency("Japan", "JPY", "JP¥", string.Empty),
            new PurchaseCurrency("China", "CNY", "CN¥", string.Empty),
            new PurchaseCurrency("Hong Kong", "HKD", "HK$ ", string.Empty),
            new PurchaseCurrency("Singapore", "SGD", "S$ ", string.Empty),
            new PurchaseCurrency("Taiwan", "TWD", "NT$ ", string.Empty),
            new PurchaseCurrency("India", "INR", "Rs ", string.Empty),
            new PurchaseCurrency("Indonesia", "IDR", "Rp ", string.Empty),
            new PurchaseCurrency("Israel", "ILS", "NIS ", string.Empty),
            new PurchaseCurrency("Russia", "RUB", string.Empty, " р."),
            new PurchaseCurrency("Saudi Arabia", "SAR", "SR ", string.Empty),
            new PurchaseCurrency("South Africa", "ZAR", "R", string.Empty),
            new PurchaseCurrency("Turkey", "TRY", string.Empty, " TL"),
            new PurchaseCurrency("U.A.E.", "AED", "AED ", string.Empty)

        };

    /// <summary>
    /// Returns the price decorated for the given code. Examples: ("sek", "49") returns "49 kr";
    /// ("usd", "0.99") returns "$0.99"; ("GBP", "4.99") has no entry and returns "GBP 4.99".
    /// Calling ToUpper on a null code throws, so callers must pass a string.
    /// </summary>
    public static string FormatPurchaseCurrency(string pThreeDigitCode, string pPrice)
    {
        // Fallback used when the code is not in the table: the upper-cased code, a space, then the
        // price, unchanged.
        string template = pThreeDigitCode.ToUpper() + " " + pPrice;
        // Copies the array into a list so FindIndex can be used; the copy is rebuilt on every call
        // and the table itself is never modified.
        List<PurchaseCurrency> currencies = new List<PurchaseCurrency>(PURCHASE_CURRENCIES);
        // Both sides are upper-cased before comparing, so entries need not be stored in upper
        // case. ToUpper without a culture argument follows the current culture's casing rules.
        int index = currencies.FindIndex(oFind => (oFind.code.ToUpper() == pThreeDigitCode.ToUpper()));
        // Only the matched entry's prefix and suffix are applied; its title never appears in the
        // output.
        if(index >= 0) template = currencies[index].prefix + pPrice + currencies[index].suffix;

        return template;
    }
}
