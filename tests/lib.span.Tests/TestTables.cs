/*
 * Builds the SPAN test fixtures: a cleared controller with HKD as base currency, DataTables built
 * from space-separated column names, span_info rows with 16-value risk arrays, and a fixed HSI/HHI
 * data set with optional extra series and credits passed to ConstructSpanInfo. Margin then turns
 * flat product/long/short triples into HKF positions and asks the controller for the requirement.
 * Tests are not run in parallel, so they never share the controller at the same time.
 */
using System.Collections.Generic;
using System.Data;
using lib.span.RiskControl;
using lib.span.SpanInfo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lib.span.Tests {
    // The "Fenmezo" tables the tests load; the SPAN controller is one for the process.
    static class TestTables {
        public static RiskController NewController() {
            RiskController l_Risk = new();
            // Clearing first means each test starts with no span info from earlier tests.
            l_Risk.ClearAllSpanInfo();
            l_Risk.SetAllCCY(New("CCY RATE", new object[] { "HKD", 1 }, new object[] { "USD", 7.8 }, new object[] { "GBP", 9.9 }));
            l_Risk.SetBaseCCY("HKD");
            return l_Risk;
        }

        public static DataTable New(string iColumns, params object[][] iRows) {
            // Every column is typed object, so values keep their given types; Rows.Add throws if a
            // row has more values than there are columns.
            DataTable l_Table = new();
            foreach (string l_Column in iColumns.Split(' '))
                l_Table.Columns.Add(l_Column, typeof(object));
            foreach (object[] l_Row in iRows)
                l_Table.Rows.Add(l_Row);
            return l_Table;
        }

        // a span_info row on HKF from "product combined-commodity class period currency price
        // delta SOM-rate ratio spot-rate" and the 16 losses of one long contract
        public static object[] Series(string iFields, decimal[] iRisk) {
            // iFields needs at least ten fields; the commodity is the first three letters of the
            // product, so "HSIZ6" gives "HSI", and the literal 1 and 0 fill DELTA_SCALING and
            // PRICE_SCAN_RANGE.
            string[] f = iFields.Split(' ');
            List<object> l_Row = new() { "HKF", f[0], f[0].Substring(0, 3), f[1], f[2], f[3], f[4], "P", f[5], f[6], 1, 0, f[7], f[8], f[9] };
            foreach (decimal l_Value in iRisk)
                l_Row.Add(l_Value);
            return l_Row.ToArray();
        }

        public static decimal[] Futures(decimal r) {
            // For r = 900 this gives 0, 0, -300, -300, 300, 300, -600, -600, 600, 600, -900, -900,
            // 900, 900, -315, 315.
            return new decimal[] { 0, 0, -r / 3, -r / 3, r / 3, r / 3, -2 * r / 3, -2 * r / 3, 2 * r / 3, 2 * r / 3, -r, -r, r, r, -0.35m * r, 0.35m * r };
        }

        // a credit between HSI (side A) and HHI (side B), targeting HSI
        public static object[] Credit(int iPriority, decimal iRate, string iMethod) {
            // Legs 1 and 2 are filled and legs 3 and 4 are left blank, giving 22 values for the 6
            // + 4×4 credit columns.
            return new object[] { "HKG", "HKF", iPriority, iRate, iMethod, "HSI", "HKF", "HSI", 1, "A", "HKF", "HHI", 1, "B", "", "", "", "", "", "", "", "" };
        }

        // HSI (ratio 1.2, spot 10, tier 1 202612 and tier 2 2027, spread 1A/2B at 100): HSIZ6,
        // HSIH7; HHI: HHIZ6; then the extra series and the credits
        public static int Load(RiskController iRisk, object[][] iCredits, double iMultiplier, params object[][] iSeries) {
            string l_Columns = "EXCHANGE PRODUCT_ID COMMODITY COMB_COMMOD CLASS_TYPE CONTRACT_PERIOD CCY OPTION_STYLE PRICE COMPOSITE_DELTA DELTA_SCALING PRICE_SCAN_RANGE SOM_RATE INIT_MAINT_RATIO SPOT_RATE";
            string l_CreditColumns = "GROUP_CODE EXCHANGE PRIORITY CREDIT_RATE METHOD TARGET_COMB_COMMOD";
            // There is one RISK_n column per scan point, but credit legs stop at four; a series
            // with more risk values than ScanRiskArrayNum would not fit the table.
            for (int n = 1; n <= SpanInfoController.ScanRiskArrayNum; n++) {
                l_Columns += " RISK_" + n;
                l_CreditColumns += n > 4 ? "" : string.Format(" LEG{0}_EXCHANGE LEG{0}_COMB_COMMOD LEG{0}_RATIO LEG{0}_SIDE", n);
            }
            List<object[]> l_Series = new() { Series("HSIZ6 HSI FUT 202612 HKD 20000 1 0 1.2 10", Futures(900)),
                Series("HSIH7 HSI FUT 202703 HKD 20100 1 0 1.2 10", Futures(1200)), Series("HHIZ6 HHI FUT 202612 HKD 7000 1 0 1 0", Futures(600)) };
            l_Series.AddRange(iSeries);
            return iRisk.ConstructSpanInfo("Fenmezo", new List<object> { New(l_Columns, l_Series.ToArray()),
                New("COMB_COMMOD PRIORITY CHARGE_RATE LEG1_TIER LEG1_RATIO LEG1_SIDE LEG2_TIER LEG2_RATIO LEG2_SIDE", new object[] { "HSI", 1, 100, 1, 1, "A", 2, 1, "B" }),
                New("COMB_COMMOD TIER_NO START_PERIOD END_PERIOD", new object[] { "HSI", 1, "202612", "202612" }, new object[] { "HSI", 2, "202701", "202712" }),
                iMultiplier, New(l_CreditColumns, iCredits), New("PRODUCT_ID REF_PRICE", new object[] { "HHIZ6", "7050" }) });
        }

        // positions as product, long, short, ...
        public static MarginRequirement Margin(RiskController iRisk, string iMethod, List<PelvodexOrderData> iOrders, params object[] iPositions) {
            List<PositionData> l_Positions = new();
            // iPositions must come in triples, such as "HSIZ6", 2, 0 for two long HSIZ6; the int
            // casts throw on any other type.
            for (int i = 0; i < iPositions.Length; i += 3)
                l_Positions.Add(new PositionData { ExchangeCode = "HKF", ProductCode = (string)iPositions[i], TotalLong = (int)iPositions[i + 1], TotalShort = (int)iPositions[i + 2] });
            return iRisk.GetMarginRequirement(new AccountData("A1", iMethod), l_Positions, iOrders);
        }
    }
}
