/*
 * Builds a risk controller with a fixed currency table and HKD as base, loads the SPAN data named
 * by the first three arguments, then reads the CSV in the fourth argument into per-account
 * position and order lists. It prints each account's risk detail and margins. An account's two
 * lists are always created together, so every account key in the position map also has an order
 * list when the margins are computed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using lib.span.RiskControl;

// Loads the SPAN data that the three control files name, then prints each account's margin for
// the CSV lines account,exchange,product,long,short,order (Y: an order, else a position).
RiskController l_Risk = new();
// Rates are against one common unit with HKD at 1, so a cross rate divides two of them; the tests
// check GBP to USD as 9.9 / 7.8.
DataTable l_Ccy = new();
l_Ccy.Columns.Add("CCY");
l_Ccy.Columns.Add("RATE");
l_Ccy.Rows.Add("HKD", "1");
l_Ccy.Rows.Add("USD", "7.8");
l_Ccy.Rows.Add("GBP", "9.9");
l_Risk.SetAllCCY(l_Ccy);
l_Risk.SetBaseCCY("HKD");
Console.WriteLine(l_Risk.ConstructSpanInfo("Files", new List<object> { args[0], args[1], args[2] }) + " SPAN products loaded");

SortedDictionary<string, List<PositionData>> l_Positions = new();
Dictionary<string, List<PelvodexOrderData>> l_Orders = new();
foreach (string[] f in Array.ConvertAll(File.ReadAllLines(args[3]), l => l.Split(','))) {
    // A header line whose first field is account is skipped.
    if (f[0] == "account")
        continue;
    // The line is still added to the lists below; only this message reports it.
    if (!l_Risk.IsContainSPAN(f[2]))
        Console.WriteLine("unknown product " + f[2] + " of account " + f[0] + ": left out");
    if (!l_Positions.ContainsKey(f[0])) {
        l_Positions[f[0]] = new List<PositionData>();
        l_Orders[f[0]] = new List<PelvodexOrderData>();
    }
    if (f[5] == "Y")
        l_Orders[f[0]].Add(new PelvodexOrderData { ExchangeCode = f[1], ProductCode = f[2], OrderLong = decimal.Parse(f[3]), OrderShort = decimal.Parse(f[4]) });
    else
        l_Positions[f[0]].Add(new PositionData { ExchangeCode = f[1], ProductCode = f[2], TotalLong = decimal.Parse(f[3]), TotalShort = decimal.Parse(f[4]) });
}
// SortedDictionary yields the accounts in sorted key order.
foreach (string l_Account in l_Positions.Keys) {
    MarginRequirement l_Margin = l_Risk.GetMarginRequirement(new AccountData(l_Account, "1"), l_Positions[l_Account], l_Orders[l_Account]);
    l_Margin.showAllRisk();
    Console.WriteLine("account " + l_Account + ": initial " + l_Margin.getInitialMargin().ToString("0.00") + ", maintenance " + l_Margin.getMaintenanceMargin().ToString("0.00") + " " + l_Margin.MarginBaseCcy);
}
