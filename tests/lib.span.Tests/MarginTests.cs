/*
 * xUnit tests of whole margin calls on small test tables: worst cases from orders and combos, the
 * short option minimum, invalid input, currency conversion and each inter-commodity credit method.
 * Expected values are worked by hand in the comments. HSI's initial to maintenance ratio is 1.2,
 * and HSO's and HHI's are 1.
 */
using System.Collections.Generic;
using lib.span.RiskControl;
using Xunit;

namespace lib.span.Tests {
    public class MarginTests {
        static RiskController LoadWithOptions() {
            RiskController l_Risk = TestTables.NewController();
            // Adds two HSO call series and a USD future to the default tables; the series strings
            // are passed as given.
            TestTables.Load(l_Risk, new object[0][], 1,
                TestTables.Series("HSI20000L6 HSO OPT 202612 HKD 40 0.5 50 1 0",
                    new decimal[] { -10, 12, -150, -140, 160, 170, -300, -290, 250, 260, -450, -440, 300, 310, -180, 120 }),
                TestTables.Series("HSI21000L6 HSO OPT 202612 HKD 10 0.2 50 1 0", TestTables.Futures(-5)),
                TestTables.Series("YMZ6 YM FUT 202612 USD 40000 1 0 1 0", TestTables.Futures(900)));
            return l_Risk;
        }

        static List<PelvodexOrderData> Order(string iProduct, decimal iLong, decimal iShort) {
            // One order on the HKF exchange code for the given product.
            return new List<PelvodexOrderData> { new PelvodexOrderData { ExchangeCode = "HKF", ProductCode = iProduct, OrderLong = iLong, OrderShort = iShort } };
        }

        [Fact]
        public void PositionsAndAnOrderGiveTheHandWorkedMargin() {
            // Long 2 Dec and short 1 Mar futures, a short 20000 call, and a buy order of 1 Dec.
            MarginRequirement l_Margin = TestTables.Margin(LoadWithOptions(), "1", Order("HSIZ6", 1, 0), "HSIZ6", 2, 0, "HSIH7", 0, 1, "HSI20000L6", 0, 1);
            // HSI worst case 1 (buy order): scan 3 x 900 - 1200, tier spread 100, spot 3 x 10, x 1.2
            CombinedCommodityContainer l_Hsi = l_Margin.MarginDetail[0];
            Assert.Equal(100m, l_Hsi.IntraCommodSprdChrg[1]);
            Assert.Equal(1956m, l_Hsi.InitMargin[1]);
            // HSO: the short call's scan 450 over SOM 50, and its value 40
            Assert.Equal(490m, l_Margin.getCommodityRisk("HKF", "HSO"));
            // 2446 = 1956 + 490.
            Assert.Equal(2446m, l_Margin.getInitialMargin());
            // Maintenance drops the HSI ratio: 1630 + 490.
            Assert.Equal(1630m + 490m, l_Margin.getMaintenanceMargin());
        }

        [Fact]
        public void OrdersMakeTheWorstCases() {
            RiskController l_Risk = LoadWithOptions();
            // long 1, sell orders 3: worst case 2 is short 2, scan 1800 and spot 20
            MarginRequirement l_Margin = TestTables.Margin(l_Risk, "1", Order("HSIZ6", 0, 3), "HSIZ6", 1, 0);
            // Case 2 wins because short 2 costs more than the position alone or with buys.
            Assert.Equal(2, l_Margin.MarginDetail[0].WorstCaseNo);
            Assert.Equal(1820m * 1.2m, l_Margin.getInitialMargin());
            // a combo buy of 2 (Dec +1, Mar -1): worst case 1 long 2 Dec, worst case 2 short 2 Mar
            List<PelvodexOrderData> l_Combo = Order("HSI Z6/H7", 2, 0);
            l_Combo[0].IsComboOrder = "Y";
            l_Combo[0].ComboLegs = new[] { "HSIZ6", "HSIH7" };
            l_Combo[0].LegQtyIfBuy = new[] { "1", "-1" };
            // Worst case 0 is 0 because the account holds no positions.
            Assert.Equal(new[] { 0m, 1820m * 1.2m, 2400m * 1.2m }, TestTables.Margin(l_Risk, "1", l_Combo).MarginDetail[0].InitMargin);
        }

        [Fact]
        public void ShortOptionMinimumWinsOverASmallScanRisk() {
            // scan 2 x 5 against SOM 2 x 50, plus the short option value 2 x 10
            MarginRequirement l_Margin = TestTables.Margin(LoadWithOptions(), "1", null, "HSI21000L6", 0, 2);
            // Scan risk 10 loses to the minimum of 100, and the short option value of 20 adds on:
            // 120.
            Assert.Equal(10m, l_Margin.MarginDetail[0].ScanRisk[0]);
            Assert.Equal(120m, l_Margin.getInitialMargin());
        }

        [Fact]
        public void InvalidInputReturnsNull() {
            RiskController l_Risk = LoadWithOptions();
            // A null account, or empty positions with no orders, give null.
            Assert.Null(l_Risk.GetMarginRequirement(null, null, Order("HSIZ6", 1, 0)));
            Assert.Null(l_Risk.GetMarginRequirement(new AccountData("A1", "1"), new List<PositionData>(), null));
        }

        [Fact]
        public void OtherCurrencyIsConvertedToTheBaseAndUnknownProductsLeftOut() {
            MarginRequirement l_Margin = TestTables.Margin(LoadWithOptions(), "1", null, "YMZ6", 1, 0, "NOPEZ6", 5, 0);
            // NOPEZ6 is left out, so only the YM container remains, at 900 USD.
            Assert.Equal(900m, Assert.Single(l_Margin.MarginDetail).InitMargin[0]);
            // Converted to the HKD base at 7.8.
            Assert.Equal(900m * 7.8m, l_Margin.getInitialMargin());
        }

        /// <summary>
        /// Long 1 HSIZ6 and short 1 HHIZ6 under the given credits and account method.
        /// </summary>
        static MarginRequirement LongHsiShortHhi(string iAccountMethod, params object[][] iCredits) {
            RiskController l_Risk = TestTables.NewController();
            TestTables.Load(l_Risk, iCredits, 1);
            return TestTables.Margin(l_Risk, iAccountMethod, null, "HSIZ6", 1, 0, "HHIZ6", 0, 1);
        }

        [Fact]
        public void OppositeDeltasFormTheCreditAndMethod04IsDeltaBasedForOtherAccounts() {
            // HSI (900 + spot 10 - 50% of 900) x 1.2, HHI 600 - 50% of 600
            MarginRequirement l_Margin = LongHsiShortHhi("1", TestTables.Credit(1, 50, "04"));
            // 852 = (900 + 10 - 450) x 1.2 + (600 - 300); no method 04 data, since the account is
            // not on method 4.
            Assert.Equal(852m, l_Margin.getInitialMargin());
            Assert.Empty(l_Margin.Method04DataList);
        }

        [Fact]
        public void FirstPriorityUsesUpTheDelta() {
            // The priority 2 credit goes first and takes the whole delta, leaving none for the 30%
            // credit.
            MarginRequirement l_Margin = LongHsiShortHhi("1", TestTables.Credit(10, 30, "01"), TestTables.Credit(2, 50, "01"));
            Assert.Equal(450m, l_Margin.MarginDetail[0].InterCommodSprdCredit[0]);
            Assert.Equal(852m, l_Margin.getInitialMargin());
        }

        [Fact]
        public void Method04ScansTheLegsTogether() {
            // combined losses 900 - 600 per third, worst 300: HHI is credited its 600, HSI 900 - 300
            MarginRequirement l_Margin = LongHsiShortHhi("4", TestTables.Credit(1, 50, "04"));
            Assert.Equal(300m, Assert.Single(l_Margin.Method04DataList).Method04ScanRisk[0]);
            // HHI's requirement drops to 0, leaving only HSI's remaining 310 scaled by 1.2.
            Assert.Equal((900m + 10m - 600m) * 1.2m, l_Margin.getInitialMargin());
        }
    }
}
