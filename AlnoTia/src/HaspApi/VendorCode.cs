/*
 * Supplies the Sentinel HASP vendor code through the static Code property; the demo constant is
 * never returned.
 */
namespace AlnoTia.HaspApi
{
   public class VendorCode
   {
      #region parametri
      private const string vendorCodeString_demo = "<VENDOR_CODE_DEMO>";
      private const string vendorCodeString = "<VENDOR_CODE>";
      #endregion
      public static string Code
      {
         get { return vendorCodeString; }
      }
   }
}
