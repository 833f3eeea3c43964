// Stand-in for the Sdkbox in-app purchase plug-in: only the Product that a purchase hands to the
// scripts. Nothing here buys: purchases stay unpaid, and only a test's own call hands a Product to
// onSuccess.
namespace Sdkbox
{
    public class Product
    {
        public string name;
        public string id;
    }
}
