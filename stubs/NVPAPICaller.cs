/*
 * Stand-in for PayPal's NVP payment service (Express Checkout), which is not rebuilt: it hands out
 * tokens and the address that PayPal would send the buyer back to, accepts the tokens it gave, and
 * answers every payment as unpaid. Only a test sets Paid, to try the paid path.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

public class NVPCodec : NameValueCollection
{
}

public class NVPAPICaller
{
    private static readonly HashSet<string> Tokens = new HashSet<string>();

    public static bool Paid { get; set; }

    public bool ShortcutExpressCheckout(string amt, ref string token, ref string retMsg)
    {
        token = "EC-" + Guid.NewGuid().ToString("N");
        lock (Tokens)
        {
            Tokens.Add(token);
        }
        retMsg = "/Checkout/CheckoutOK?token=" + token + "&PayerID=PAYER" + token.Substring(3, 8);
        return true;
    }

    public bool GetShippingDetails(string token, ref string PayerID, ref DAL.Order order, ref string retMsg)
    {
        lock (Tokens)
        {
            if (token != null && Tokens.Contains(token))
            {
                return true;
            }
        }
        retMsg = "Token desconhecido";
        return false;
    }

    public bool ConfirmPayment(string amt, string token, string PayerID, ref NVPCodec decoder, ref string retMsg)
    {
        if (!Paid)
        {
            retMsg = "Pagamento não confirmado";
            return false;
        }
        decoder["TRANSACTIONID"] = "TX-" + token.Substring(3, 12);
        decoder["TRANSACTIONTYPE"] = "expresscheckout";
        decoder["PAYMENTTYPE"] = "instant";
        decoder["ORDERTIME"] = DateTime.UtcNow.ToString("s");
        decoder["AMT"] = amt;
        decoder["CURRENCYCODE"] = "EUR";
        decoder["FEEAMT"] = "0.00";
        decoder["SETTLEAMT"] = amt;
        decoder["TAXAMT"] = "0.00";
        decoder["EXCHANGERATE"] = "1";
        return true;
    }
}
