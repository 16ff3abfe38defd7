// Billing stand-in: the gem packs and their price texts; a purchase answers unpaid unless a test sets PaysForTests.
using System;
using System.Collections.Generic;

public static class Store
{
    public static bool PaysForTests;

    public static Dictionary<string, string> Prices = new Dictionary<string, string>
    {
        { "diamond120", "$0.99" },
        { "diamond780", "$4.99" },
        { "diamond1270", "$7.99" },
        { "diamond2580", "$14.99" },
        { "diamond4990", "$27.99" },
        { "diamond6610", "$34.99" },
        { "diamond13010", "$64.99" },
    };

    public static void Purchase(string productId, Action<string, bool> onResult)
    {
        onResult(productId, PaysForTests && Prices.ContainsKey(productId));
    }
}
