/*
 * xUnit tests of loading and look-ups on the shared SpanInfoController instance. They cover
 * logging, the maximum helper, stream copy, currency rates, TestTables data, the control and SPAN
 * files under the output data folder, single-record parsing and reload. Ctrl is one static
 * instance, so each test loads its own data first and sets back any base currency it changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lib.span.DataEntity;
using lib.span.RiskControl;
using lib.span.SpanInfo;
using Xunit;

namespace lib.span.Tests {
    public class LoadTests {
        static readonly SpanInfoController Ctrl = SpanInfoController.Instance;
        static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");

        [Fact]
        public void ConsoleLogReachesLogRaisedSubscriber() {
            string l_Text = null;
            // The handler stays on the static event after the test.
            SDLConsoleLog.LogRaised += (s, e) => l_Text = ((LogRaisedEventArgs)e).Text;
            Logger.ConsoleError("span file missing");
            Assert.Equal("span file missing", l_Text);
        }

        [Fact]
        public void GetMaxDecimalValueIsTheRealMaximum() {
            // The true maximum even when every value is negative, as the calculator applies the
            // floor at 0 itself; an empty array gives 0.
            Assert.Equal(-2m, Ctrl.GetMaxDecimalValue(new decimal[] { -5, -2, -9 }));
            Assert.Equal(0m, Ctrl.GetMaxDecimalValue(new decimal[0]));
        }

        [Fact]
        public void StreamCopyCopiesTheWholeStream() {
            byte[] l_Data = new byte[100000];
            // A fixed seed gives the same bytes on every run.
            new Random(1).NextBytes(l_Data);
            MemoryStream l_Output = new();
            Ctrl.StreamCopy(new MemoryStream(l_Data), l_Output);
            Assert.Equal(l_Data, l_Output.ToArray());
        }

        [Fact]
        public void CurrencyPairsCrossRatesAndUnknownPairs() {
            RiskController l_Risk = TestTables.NewController();
            // The first argument is the SPAN exchange code; the pair comes from the controller's
            // currency table.
            Assert.Equal(7.8m, l_Risk.GetFxRate("HKF", "USD", "HKD"));
            // A cross rate is the ratio of the two table rates; an unknown currency gives 0.
            Assert.Equal(9.9m / 7.8m, Ctrl.GetCCYConvertRate("GBP", "USD"));
            Assert.Equal(0m, Ctrl.GetCCYConvertRate("JPY", "HKD"));
            // Set back afterwards because Ctrl is shared with the other tests.
            l_Risk.SetBaseCCY("USD");
            Assert.Equal(7.8m / 9.9m, Ctrl.GetBaseCCYConvertRate("GBP"));
            l_Risk.SetBaseCCY("HKD");
        }

        [Fact]
        public void LoadedTablesAnswerTheLookUps() {
            RiskController l_Risk = TestTables.NewController();
            // Load returns the product count; 1.5 becomes the factory's ClientMarginMultiplier,
            // checked below.
            Assert.Equal(3, TestTables.Load(l_Risk, new[] { TestTables.Credit(1, 50, "1") }, 1.5));
            Assert.False(l_Risk.IsContainSPAN("MHIZ6"));
            Assert.Equal(new List<string> { "HKF" }, Ctrl.GetSpanDataAvailableExchange());
            Assert.Equal(2, ((CombinedCommodityData)Ctrl.GetSpanDataCombinedCommodity("HKF", "HSI")[0]).Tiers.Count);
            Assert.Single(Ctrl.GetSpanDataCommodity("HKF", "HHI"));
            Assert.Equal(7050m, ((ScanRisk)Ctrl.GetSpanDataScanRisk("HKF", "HHIZ6")[0]).RefPrice);
            Assert.Equal(1.5, Ctrl.GetSpanInfoFactory("HKF").ClientMarginMultiplier);
            // Unknown products give null rather than throwing.
            Assert.Null(Ctrl.GetSpanProductCode("HKF", "MHIZ6"));
            Assert.Equal("HHI", Ctrl.GetSpanCombCommodCode("HKF", "HHIZ6"));
            // Maps a platform exchange code to the SPAN one; an unmapped code gives null.
            Ctrl.SetExchSpanInfoList(new List<RSK_SPAN_EXCH_INFO> { new RSK_SPAN_EXCH_INFO { ExchangeCode = "HKFE", SpanExchCode = "HKF" } });
            Assert.Equal("HKF", Ctrl.GetSpanExchCode("HKFE"));
            Assert.Null(Ctrl.GetSpanExchCode("SGX"));
            Assert.True(Ctrl.IsExistedInterCommodSprdCr("Fenmezo", "HKF", "HHI"));
            // Clearing empties the credit and scan caches, so both look-ups turn false.
            l_Risk.ClearAllSpanInfo();
            Assert.False(Ctrl.IsExistedInterCommodSprdCr("Fenmezo", "HKF", "HHI"));
            Assert.False(l_Risk.IsContainSPAN("HHIZ6"));
        }

        static RiskController LoadSamples() {
            RiskController l_Risk = TestTables.NewController();
            // The risk control, organisation master and exchange info files, giving 7 products
            // across the sources.
            Assert.Equal(7, l_Risk.ConstructSpanInfo("Files", new List<object> { Path.Combine(Data, "riskctrl.xml"),
                Path.Combine(Data, "orgmast.xml"), Path.Combine(Data, "exchinfo.xml") }));
            return l_Risk;
        }

        [Fact]
        public void CmeSampleLoadsUnderPlatformCodes() {
            RiskController l_Risk = LoadSamples();
            SpanInfoFactory l_Factory = Ctrl.GetSpanInfoFactory("HKF");
            // SPAN commodity HS is class HSI; the options' values have one decimal place
            Assert.Equal(new[] { "HSI20000L6", "HSI20000X6", "HSIF7", "HSIZ6" }, l_Factory.ScanRiskCache.Keys);
            Assert.Equal(-120.5m, l_Factory.ScanRiskCache["HSI20000L6"].RiskArray[0]);
            Assert.Equal("202701", l_Factory.CombinedCommodityCache["HSI"].Tiers[1].StartPeriod);
            // Credits are keyed by source id, then by credit key.
            Assert.Equal(50m, Ctrl.InterCommodCreditCache["HKF1"]["HKG-HKF-0001"].CreditRate);
            Assert.Equal(7.8m, l_Risk.GetFxRate("HKF", "USD", "HKD"));
        }

        [Fact]
        public void LinesOfAnotherTypeOrTooShortGiveNull() {
            string l_Line = File.ReadAllLines(Path.Combine(Data, "hkf.pa2"))[16];
            // A record of the right type parses; cut to 100 characters, or of another type, it
            // gives null.
            Assert.NotNull(SpanDataReader.GetRec82(null, l_Line, "U2"));
            Assert.Null(SpanDataReader.GetRec82(null, l_Line.Substring(0, 100), "U2"));
            Assert.Null(SpanDataReader.GetRec60(null, "5020261218", "10"));
        }

        [Fact]
        public void ReloadReadsOnlyAKnownSource() {
            LoadSamples();
            // RefPrice set to 1 as a marker: an unknown source id leaves it, and reloading HKF1
            // rereads the files and resets it.
            Ctrl.GetSpanInfoFactory("HKF").ScanRiskCache["HSIZ6"].RefPrice = 1;
            Ctrl.ReloadSpanFile("tester", "NOPE");
            Assert.Equal(1m, Ctrl.GetSpanInfoFactory("HKF").ScanRiskCache["HSIZ6"].RefPrice);
            Ctrl.ReloadSpanFile("tester", "HKF1");
            Assert.Equal(0m, Ctrl.GetSpanInfoFactory("HKF").ScanRiskCache["HSIZ6"].RefPrice);
        }

        [Fact]
        public void LondonSampleLoadsAndGivesAMargin() {
            RiskController l_Risk = LoadSamples();
            SpanInfoFactory l_Factory = Ctrl.GetSpanInfoFactory("LDX");
            // loss values in pence, currency exponent 2
            Assert.Equal(-500m, l_Factory.ScanRiskCache["FTIZ6"].RiskArray[2]);
            Assert.Equal(40m, Ctrl.InterCommodCreditCache["LDX1"]["UKI-LDX-0001"].CreditRate);
            Assert.Equal(0.79m, Ctrl.GetCCYConvertRate("USD", "GBP"));
            // exchange LDNX is LDX: scan 1500 + spot 20, ratio 1.1, GBP at 9.9
            MarginRequirement l_Margin = l_Risk.GetMarginRequirement(new AccountData("A2", "1"),
                new List<PositionData> { new PositionData { ExchangeCode = "LDNX", ProductCode = "FTIZ6", TotalLong = 1 } }, null);
            // Initial applies the 1.1 ratio and the GBP rate, maintenance only the rate.
            Assert.Equal(1520m * 1.1m * 9.9m, l_Margin.getInitialMargin());
            Assert.Equal(1520m * 9.9m, l_Margin.getMaintenanceMargin());
        }
    }
}
