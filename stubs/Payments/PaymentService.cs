// Stand-in for the social networks' payment service (billing): every purchase answers unpaid.
// Only a test's own call to AnswerPaidForTest makes it answer paid.
using System;

namespace Payments
{
    public static class PaymentService
    {
        static bool paid;
        public static void AnswerPaidForTest(bool value) => paid = value;
        public static int PriceOf(string itemId) => 0;
        public static void Pay(string itemId, Action<bool> done) => done(paid);
    }
}
