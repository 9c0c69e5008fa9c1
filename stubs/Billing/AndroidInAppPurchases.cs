// Stand-in for the GSSAndroidInApp billing plug-in. No store is reached: a purchase is refused
// (unpaid) unless a test's own code sets answersPaid; the example never does.
using System;

namespace GSSAndroidInApp
{
    public interface IinAppPurchaseEvents
    {
        void PurchaseSuccessful(string id);
    }

    public static class AndroidInAppPurchases
    {
        public static bool answersPaid;

        public static void PurchaseItem(string id, IinAppPurchaseEvents listener)
        {
            if (!answersPaid)
            {
                Console.WriteLine("Store: " + id + " not paid");
                return;
            }
            listener.PurchaseSuccessful(id);
        }
    }
}
