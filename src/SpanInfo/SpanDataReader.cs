using lib.span.DataEntity;
using System;
using System.Globalization;

namespace lib.span.SpanInfo
{
    /// <summary>
    /// Cls SpanDataReader
    /// </summary>
    public static class SpanDataReader
    {
        /// <summary>
        /// Logging Method GetRec0 of 
        /// </summary>
        public static RSK_SPAN_REC0 GetRec0(RSK_SPAN_CTRL iSpanCtrl, String iText, out String oFileFormat)
        {
            // The out parameter must be assigned on every return path; null here means callers get
            // no file format to pass to the other GetRec methods.
            oFileFormat = null;
            if (!IsRec(iText, "0 ", 37))
                return null;
            oFileFormat = Col(iText, 36, 37);
            return new RSK_SPAN_REC0 { ExchComplex = Col(iText, 3, 8), FileFormat = oFileFormat };
        }
        /// <summary>
        /// Logging Method GetRec1 of 
        /// </summary>
        public static RSK_SPAN_REC1 GetRec1(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            // Every GetRec method below returns null for a line of another type or too short for
            // its fields, so callers must treat null as "no record" before using the result.
            return IsRec(iText, "1 ", 5) ? new RSK_SPAN_REC1 { ExchAcronym = Col(iText, 3, 5) } : null;
        }

        /// <summary>
        /// Logging Method GetRec2 of 
        /// </summary>
        public static RSK_SPAN_REC2 GetRec2(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "2 ", 37))
                return null;
            RSK_SPAN_REC2 l_Rec = new RSK_SPAN_REC2 { ExchAcronym = Col(iText, 3, 5), CombCommodCode = Col(iText, 7, 12), PerfBondCcy = Col(iText, 14, 16), OptMarginStyle = Col(iText, 18, 18) };
            // product slots every 16 columns: code, type, risk-array decimal locator and its sign
            for (int f = 23; f <= 103 && Col(iText, f, f + 9).Length > 0; f += 16)
            {
                l_Rec.ProductCodes.Add(Col(iText, f, f + 9));
                l_Rec.ProductTypes.Add(Col(iText, f + 10, f + 12));
                l_Rec.RiskDecLocs.Add((int)Signed(iText, f + 13, f + 13));
            }
            return l_Rec;
        }

        /// <summary>
        /// Logging Method GetRec3 of 
        /// </summary>
        public static RSK_SPAN_REC3 GetRec3(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "3 ", 80))
                return null;
            RSK_SPAN_REC3 l_Rec = new RSK_SPAN_REC3 { CombCommodCode = Col(iText, 3, 8), InitMaintRatio = Num(iText, 77, 80, 3) };
            for (int f = 11; f <= 53 && Num(iText, f, f + 1) > 0; f += 14)
                l_Rec.Tiers.Add(new TierData { TierNo = (int)Num(iText, f, f + 1), StartPeriod = Col(iText, f + 2, f + 7), EndPeriod = Col(iText, f + 8, f + 13) });
            return l_Rec;
        }

        /// <summary>
        /// Logging Method GetRec4 of 
        /// </summary>
        public static RSK_SPAN_REC4 GetRec4(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            // the spot rate is that of the table-driven method 10
            return IsRec(iText, "4 ", 69) ? new RSK_SPAN_REC4 { CombCommodCode = Col(iText, 3, 8), SOMRate = Num(iText, 63, 69),
                SpotRate = Col(iText, 9, 10) == "10" ? Num(iText, 28, 34) : 0 } : null;
        }

        /// <summary>
        /// Logging Method GetRec5 of 
        /// </summary>
        public static RSK_SPAN_REC5 GetRec5(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "5 ", 18))
                return null;
            RSK_SPAN_REC5 l_Rec = new RSK_SPAN_REC5 { GroupCode = Col(iText, 3, 5) };
            for (int f = 13; f <= 67 && Col(iText, f, f + 5).Length > 0; f += 6)
                l_Rec.CombCommodCodes.Add(Col(iText, f, f + 5));
            return l_Rec;
        }

        /// <summary>
        /// Logging Method GetRec6 of 
        /// </summary>
        public static RSK_SPAN_REC6 GetRec6(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "6 ", 90))
                return null;
            RSK_SPAN_REC6 l_Rec = new RSK_SPAN_REC6 { GroupCode = Col(iText, 3, 5), Priority = (int)Num(iText, 6, 9), CreditRate = Num(iText, 10, 16, 4),
                MethodCode = Col(iText, 89, 90), TargetCombCommod = Col(iText, 95, 100) };
            for (int f = 17; f <= 71 && Col(iText, f + 4, f + 9).Length > 0; f += 18)
                l_Rec.Legs.Add(new SpreadLegData { Exchange = Col(iText, f, f + 2), CombCommodCode = Col(iText, f + 4, f + 9),
                    Ratio = Num(iText, f + 10, f + 16, 4), Side = Col(iText, f + 17, f + 17) });
            return l_Rec;
        }

        /// <summary>
        /// Logging Method GetRec81 of 
        /// </summary>
        public static RSK_SPAN_REC81 GetRec81(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "81", 108))
                return null;
            RSK_SPAN_REC81 l_Rec = RiskArrayKey<RSK_SPAN_REC81>(iText);
            l_Rec.RiskValues = RiskValues(iText, 9);
            return l_Rec;
        }
        
        /// <summary>
        /// Same contract as the GetRec methods above: control entry, raw text and the format from
        /// GetRec0, returning null for a line of another type.
        /// </summary>
        public static RSK_SPAN_REC82 GetRec82(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "82", 118))
                return null;
            RSK_SPAN_REC82 l_Rec = RiskArrayKey<RSK_SPAN_REC82>(iText);
            l_Rec.RiskValues = RiskValues(iText, 7);
            l_Rec.CompositeDelta = Signed(iText, 97, 101, 4);
            l_Rec.SettlementPrice = Signed(iText, 111, 117);
            return l_Rec;
        }
        
        /// <summary>
        /// Record B reader; returns null for a line of another type or too short.
        /// </summary>
        public static RSK_SPAN_RECB GetRecB(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "B ", 91) ? new RSK_SPAN_RECB { ExchAcronym = Col(iText, 3, 5), ProductCode = Col(iText, 6, 15), ProductType = Col(iText, 16, 18),
                FuturesMonth = Col(iText, 19, 24), OptionMonth = Col(iText, 28, 33), PriceScanRange = Num(iText, 53, 57), DeltaScalingFactor = Num(iText, 86, 91, 4) } : null;
        }
        
        /// <summary>
        /// Record C reader; returns null for a line of another type or too short.
        /// </summary>
        public static RSK_SPAN_RECC GetRecC(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "C ", 28))
                return null;
            RSK_SPAN_RECC l_Rec = new RSK_SPAN_RECC { CombCommodCode = Col(iText, 3, 8), Priority = (int)Num(iText, 11, 12), ChargeRate = Num(iText, 15, 21) };
            for (int f = 22; f < 22 + 7 * Math.Min(Num(iText, 13, 14), 8); f += 7)
                l_Rec.Legs.Add(new SpreadLegData { TierNo = (int)Num(iText, f + 2, f + 3), Ratio = Num(iText, f + 4, f + 5), Side = Col(iText, f + 6, f + 6) });
            return l_Rec;
        }
        
        /// <summary>
        /// Record P reader; returns null for a line of another type or too short.
        /// </summary>
        public static RSK_SPAN_RECP GetRecP(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "P ", 68) ? new RSK_SPAN_RECP { ExchAcronym = Col(iText, 3, 5), ProductCode = Col(iText, 6, 15), ProductType = Col(iText, 16, 18),
                SettleDecLoc = (int)Num(iText, 34, 36), StrikeDecLoc = (int)Num(iText, 37, 39), SettleCcy = Col(iText, 66, 68) } : null;
        }
        
        /// <summary>
        /// Record T reader; returns null for a line of another type or too short.
        /// </summary>
        public static RSK_SPAN_RECT GetRecT(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "T ", 20) ? new RSK_SPAN_RECT { FromCcy = Col(iText, 3, 5), ToCcy = Col(iText, 7, 9), Rate = Num(iText, 11, 20, 6) } : null;
        }
        
        /// <summary>
        /// Returns null for a line of another type.
        /// </summary>
        public static RSK_SPAN_REC11 GetRec11(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "11", 2) ? new RSK_SPAN_REC11 { ContractType = Col(iText, 3, 4) } : null;
        }
        
        public static RSK_SPAN_REC12 GetRec12(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "12", 2) ? new RSK_SPAN_REC12 { Currency = Col(iText, 3, 5), CcyExponent = (int)Num(iText, 26, 27) } : null;
        }
        
        public static RSK_SPAN_REC13 GetRec13(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "13", 2) ? new RSK_SPAN_REC13 { ContractCcy = Col(iText, 3, 5), MarginCcy = Col(iText, 6, 8), Multiplier = Num(iText, 9, 18) } : null;
        }
        
        public static RSK_SPAN_REC14 GetRec14(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "14", 2))
                return null;
            RSK_SPAN_REC14 l_Rec = new RSK_SPAN_REC14 { GroupCode = Col(iText, 3, 5), Priority = (int)Num(iText, 6, 8), MethodCode = Col(iText, 9, 10), CreditRate = Num(iText, 11, 16) };
            for (int f = 26; f < 26 + 11 * Math.Min(Num(iText, 24, 25), 4); f += 11)
                l_Rec.Legs.Add(new SpreadLegData { Exchange = Col(iText, f, f + 2), CombCommodCode = Col(iText, f + 3, f + 5),
                    TierNo = (int)Num(iText, f + 6, f + 7), Side = Col(iText, f + 8, f + 8), Ratio = Num(iText, f + 9, f + 10) });
            return l_Rec;
        }
        
        public static RSK_SPAN_REC15 GetRec15(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "15", 2) ? new RSK_SPAN_REC15 { ScenarioNo = (int)Num(iText, 3, 5) } : null;
        }

        public static RSK_SPAN_REC16 GetRec16(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "16", 2) ? new RSK_SPAN_REC16 { MarginGroup = Col(iText, 3, 5) } : null;
        }

        /// <summary>
        /// Returns null for a line of another type.
        /// </summary>
        public static RSK_SPAN_REC20 GetRec20(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "20", 2) ? new RSK_SPAN_REC20 { ExchangeCode = Col(iText, 3, 5) } : null;
        }
        
        /// <summary>
        /// Returns null for a line of another type.
        /// </summary>
        public static RSK_SPAN_REC30 GetRec30(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "30", 2) ? new RSK_SPAN_REC30 { CombContractCode = Col(iText, 3, 5), ContractGroup = Col(iText, 26, 28),
                MarginCcy = Col(iText, 32, 34), SOMRate = Num(iText, 45, 54) } : null;
        }
        
        public static RSK_SPAN_REC31 GetRec31(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "31", 2))
                return null;
            // tiers of expiry groups CCYYMMDD, kept as periods CCYYMM
            RSK_SPAN_REC31 l_Rec = new();
            for (int f = 5; f < 5 + 18 * Math.Min(Num(iText, 3, 4), 8); f += 18)
                l_Rec.Tiers.Add(new TierData { TierNo = (int)Num(iText, f, f + 1), StartPeriod = Col(iText, f + 2, f + 7), EndPeriod = Col(iText, f + 10, f + 15) });
            return l_Rec;
        }

        public static RSK_SPAN_REC32 GetRec32(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "32", 2))
                return null;
            RSK_SPAN_REC32 l_Rec = new RSK_SPAN_REC32 { Priority = (int)Num(iText, 3, 5), ChargeRate = Num(iText, 6, 15) };
            for (int f = 18; f < 18 + 5 * Math.Min(Num(iText, 16, 17), 4); f += 5)
                l_Rec.Legs.Add(new SpreadLegData { TierNo = (int)Num(iText, f, f + 1), Ratio = Num(iText, f + 2, f + 3), Side = Col(iText, f + 4, f + 4) });
            return l_Rec;
        }
        
        public static RSK_SPAN_REC33 GetRec33(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "33", 2) ? new RSK_SPAN_REC33 { ExpiryGroup = Col(iText, 5, 12), OutrightCharge = Num(iText, 23, 32) } : null;
        }
        
        public static RSK_SPAN_REC34 GetRec34(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "34", 2) ? new RSK_SPAN_REC34 { TierCount = (int)Num(iText, 3, 4) } : null;
        }
        
        public static RSK_SPAN_REC35 GetRec35(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "35", 2) ? new RSK_SPAN_REC35 { Priority = (int)Num(iText, 3, 5) } : null;
        }
        
        public static RSK_SPAN_REC36 GetRec36(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "36", 2) ? new RSK_SPAN_REC36 { InitMaintRatio = Num(iText, 3, 10) } : null;
        }

        /// <summary>
        /// Returns null for a line of another type.
        /// </summary>
        public static RSK_SPAN_REC40 GetRec40(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "40", 2) ? new RSK_SPAN_REC40 { ContractCode = Col(iText, 3, 5), ContractType = Col(iText, 6, 6),
                TickDenominator = Divisor(iText, 30, 35), DeltaDivisor = Divisor(iText, 56, 63), StrikeDenominator = Divisor(iText, 70, 75),
                ScanningRange = Num(iText, 76, 82), SettlementStyle = Col(iText, 83, 83) } : null;
        }
        
        public static RSK_SPAN_REC50 GetRec50(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return IsRec(iText, "50", 10) ? new RSK_SPAN_REC50 { Expiry = Col(iText, 3, 10) } : null;
        }
        
        /// <summary>
        /// Returns null for a line of another type.
        /// </summary>
        public static RSK_SPAN_REC60 GetRec60(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            if (!IsRec(iText, "60", 2))
                return null;
            RSK_SPAN_REC60 l_Rec = new RSK_SPAN_REC60 { Strike = Num(iText, 3, 10), CallPut = Col(iText, 11, 12), SettlementPrice = Num(iText, 18, 25),
                CompositeDelta = Num(iText, 26, 34), LossValues = new decimal[SpanInfoController.ScanRiskArrayNum] };
            // 7 columns each, a sign then digits
            for (int i = 0; i < l_Rec.LossValues.Length; i++)
                l_Rec.LossValues[i] = Num(iText, 35 + 7 * i, 41 + 7 * i);
            return l_Rec;
        }
        static bool IsRec(string iText, string iType, int iMinLength)
        {
            return iText != null && iText.StartsWith(iType) && iText.Length >= iMinLength;
        }

        // columns iFrom to iTo (1-based), trimmed; past the end of the line is blank
        static string Col(string iText, int iFrom, int iTo)
        {
            return iText.Length < iFrom ? "" : iText.Substring(iFrom - 1, Math.Min(iTo, iText.Length) - iFrom + 1).Trim();
        }

        // a number with iDecimals implied decimal places; blank is 0
        static decimal Num(string iText, int iFrom, int iTo, int iDecimals = 0)
        {
            string l_Text = Col(iText, iFrom, iTo);
            return l_Text.Length == 0 ? 0 : decimal.Parse(l_Text, NumberStyles.Float, CultureInfo.InvariantCulture) / (decimal)Math.Pow(10, iDecimals);
        }

        // a number followed by its sign byte: "-" negative, anything else positive
        static decimal Signed(string iText, int iFrom, int iTo, int iDecimals = 0)
        {
            return Col(iText, iTo + 1, iTo + 1) == "-" ? -Num(iText, iFrom, iTo, iDecimals) : Num(iText, iFrom, iTo, iDecimals);
        }

        // a London denominator or divisor: blank or zero is 1
        static decimal Divisor(string iText, int iFrom, int iTo)
        {
            decimal l_Value = Num(iText, iFrom, iTo);
            return l_Value == 0 ? 1 : l_Value;
        }

        // the series key of "81" and "82", columns 3-54
        static T RiskArrayKey<T>(string iText) where T : RSK_SPAN_REC81, new()
        {
            return new T { ExchAcronym = Col(iText, 3, 5), ProductCode = Col(iText, 6, 15), ProductType = Col(iText, 26, 28), CallPut = Col(iText, 29, 29),
                FuturesMonth = Col(iText, 30, 35), OptionMonth = Col(iText, 39, 44), Strike = Num(iText, 48, 54) };
        }

        // iCount values from column 55, each 9(5) and a sign byte
        static decimal[] RiskValues(string iText, int iCount)
        {
            decimal[] l_Values = new decimal[iCount];
            for (int i = 0; i < iCount; i++)
                l_Values[i] = Signed(iText, 55 + 6 * i, 59 + 6 * i);
            return l_Values;
        }
    }
}
