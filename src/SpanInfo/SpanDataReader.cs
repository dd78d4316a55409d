using lib.common.globalutil;
using lib.span.DataEntity;
using System;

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
            // Returns a new default record rather than null, so callers can read fields without a
            // null check, unlike every other GetRec method.
            return new RSK_SPAN_REC0();
        }
        /// <summary>
        /// Logging Method GetRec1 of 
        /// </summary>
        public static RSK_SPAN_REC1 GetRec1(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            // Every GetRec method below returns null regardless of input, so callers must treat
            // null as "no record" before using the result.
            return null;
        }

        /// <summary>
        /// Logging Method GetRec2 of 
        /// </summary>
        public static RSK_SPAN_REC2 GetRec2(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Logging Method GetRec3 of 
        /// </summary>
        public static RSK_SPAN_REC3 GetRec3(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Logging Method GetRec4 of 
        /// </summary>
        public static RSK_SPAN_REC4 GetRec4(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Logging Method GetRec5 of 
        /// </summary>
        public static RSK_SPAN_REC5 GetRec5(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Logging Method GetRec6 of 
        /// </summary>
        public static RSK_SPAN_REC6 GetRec6(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Logging Method GetRec81 of 
        /// </summary>
        public static RSK_SPAN_REC81 GetRec81(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Same contract as the GetRec methods above: control entry, raw text and the format from
        /// GetRec0, returning null here.
        /// </summary>
        public static RSK_SPAN_REC82 GetRec82(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Record B reader; returns null for any input.
        /// </summary>
        public static RSK_SPAN_RECB GetRecB(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Record C reader; returns null for any input.
        /// </summary>
        public static RSK_SPAN_RECC GetRecC(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Record P reader; returns null for any input.
        /// </summary>
        public static RSK_SPAN_RECP GetRecP(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Record T reader; returns null for any input.
        /// </summary>
        public static RSK_SPAN_RECT GetRecT(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public static RSK_SPAN_REC11 GetRec11(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC12 GetRec12(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC13 GetRec13(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC14 GetRec14(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC15 GetRec15(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        public static RSK_SPAN_REC16 GetRec16(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public static RSK_SPAN_REC20 GetRec20(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public static RSK_SPAN_REC30 GetRec30(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC31 GetRec31(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        public static RSK_SPAN_REC32 GetRec32(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC33 GetRec33(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC34 GetRec34(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC35 GetRec35(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC36 GetRec36(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public static RSK_SPAN_REC40 GetRec40(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        public static RSK_SPAN_REC50 GetRec50(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
        
        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public static RSK_SPAN_REC60 GetRec60(RSK_SPAN_CTRL iSpanCtrl, string iText, String iFileFormat)
        {
            return null;
        }
    }
}
