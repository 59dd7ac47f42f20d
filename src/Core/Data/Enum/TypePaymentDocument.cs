namespace IS.DaldeNia.Core.Data.Enum
{
    /// <summary>Known (identified) or unknown payment document; both spellings are used by the callers.</summary>
    public enum TypePaymentDocument
    {
        KNOWN = 0,
        KnownPayment = KNOWN,
        UNKNOWN = 1,
        UnknownPayment = UNKNOWN
    }
}
