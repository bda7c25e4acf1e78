// Stand-in for EnumsNET.Unsafe.UnsafeEnums (Enums.NET 2.x), which the served Enums.NET 4.0.1 no
// longer has: its ToObject without a struct constraint, delegating to Enums.ToObjectUnsafe.
namespace EnumsNET.Unsafe
{
    public static class UnsafeEnums
    {
        public static TEnum ToObject<TEnum>(long value) => Enums.ToObjectUnsafe<TEnum>(value);
    }
}
