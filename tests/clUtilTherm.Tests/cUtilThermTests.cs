/*
 * xUnit tests that pin the numbers and message texts of cUtilTherm's calculations and range
 * checks. Each test passes its own lngErr and sErrMsg by ref and chains several calls on that
 * pair. This shows that warnings append to earlier text on a new line and leave lngErr alone,
 * while errors set lngErr to 500000 and replace the text.
 */
using System;
using clUtilTherm;
using Xunit;

namespace clUtilTherm.Tests {
    public class cUtilThermTests {
        /// <summary>
        /// Multi-line expectations use the same Environment.NewLine that FormatMessage inserts
        /// between messages.
        /// </summary>
        private static readonly string sNL = Environment.NewLine;

        [Fact]
        public void FlowPerTubeAndMassFlux() {
            // 48 tubes in 4 circuits, 2 on, 2 passes: 12 tubes carry 6 kg/s
            Assert.Equal(0.5, cUtilTherm.Get_rWMT(6.0, 48.0, 4.0, 2.0, 2.0), 10);
            // 0.5 / (pi * 0.02^2 / 4) = 0.5 / 3.14159E-4
            Assert.Equal(1591.549, cUtilTherm.Get_Gt(0.5, 0.02), 3);
        }

        [Fact]
        public void CalcLMTD_Ends() {
            // Starting at -1 lets the later assertion of 0 show that a successful call resets
            // lngErr.
            long lngErr = -1;
            string sErrMsg = "";
            // 14.427 equals (20 − 10)/ln 2. The next call expects exactly 10.0 rather than the log
            // mean of about 10.0025, so ends this close give the first difference.
            Assert.Equal(14.427, cUtilTherm.CalcLMTD(20.0, 10.0, ref lngErr, ref sErrMsg), 3);
            Assert.Equal(0, lngErr);
            Assert.Equal(10.0, cUtilTherm.CalcLMTD(10.0, 10.005, ref lngErr, ref sErrMsg), 10);

            // With ends of opposite sign this exact value is expected back, and W5577 becomes the
            // only message.
            Assert.Equal(-1.0000000409184788E+35, cUtilTherm.CalcLMTD(20.0, -10.0, ref lngErr, ref sErrMsg));
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5577: Error: LMTD impossible, the temperature differences at the two ends have opposite signs", sErrMsg);
        }

        [Fact]
        public void Get_TFactor_Types() {
            long lngErr = -1;
            string sErrMsg = "";
            // water 20 -> 60 against 100 -> 80: R = P = 0.5
            Assert.Equal(1.0, cUtilTherm.Get_TFactor(0, 20.0, 60.0, 100.0, 80.0, ref lngErr, ref sErrMsg));
            // In the argument order used here, P = (60 − 20)/(100 − 20) and R = (100 − 80)/(60 −
            // 20), both 0.5. Type 0 gives exactly 1, and types 1 and 3 give less.
            Assert.Equal(0.94205, cUtilTherm.Get_TFactor(1, 20.0, 60.0, 100.0, 80.0, ref lngErr, ref sErrMsg), 5);
            Assert.Equal(0.98612, cUtilTherm.Get_TFactor(3, 20.0, 60.0, 100.0, 80.0, ref lngErr, ref sErrMsg), 5);
            Assert.Equal(0, lngErr);

            // An unknown type returns 0.0 with its number filled into W5001.
            Assert.Equal(0.0, cUtilTherm.Get_TFactor(7, 20.0, 60.0, 100.0, 80.0, ref lngErr, ref sErrMsg));
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5001: Error: unknown flow type 7", sErrMsg);
        }

        [Fact]
        public void CalcTdew_Evap() {
            // a = 1, b = 5 - 2 = 3, D = 7 - 0 + 2 = 9: (9 e^3 - 12) / (e^3 - 1) = 168.76983 / 19.08554 = 8.84281
            Assert.Equal(8.8428, cUtilTherm.CalcTdew_Evap(1000.0, 1000.0, 12.0, 7.0, 2.0, 0.0, true), 4);
        }

        [Fact]
        public void CalcNextRefTemp_Interpolates() {
            double[] v_rTdewOld = { 0.0, 4.0, 10.0, 0.0, 6.0 };
            double[] v_M = { 50.0, 2.0, -1.0, 5.0, -3.0 };
            // zero of M between (2, 4) and (-1, 10): 4 + 6 * 2 / 3
            Assert.Equal(8.0, cUtilTherm.CalcNextRefTemp(4, v_rTdewOld, v_M, 99.0), 10);
            // Entries 0 and 1 hold no sign change (50, 2), so for index 0 or 1 the fallback 99
            // comes back.
            Assert.Equal(99.0, cUtilTherm.CalcNextRefTemp(0, v_rTdewOld, v_M, 99.0));
            Assert.Equal(99.0, cUtilTherm.CalcNextRefTemp(1, v_rTdewOld, v_M, 99.0));
        }

        [Fact]
        public void CheckFreezPoint_Cases() {
            long lngErr = 0;
            // Starting with "earlier" shows that the warning is appended after a line break and
            // does not replace the text.
            string sErrMsg = "earlier";
            cUtilTherm.CheckFreezPoint(-1.0, 0.0, false, ref lngErr, ref sErrMsg, false, true);
            Assert.Equal(0, lngErr);
            Assert.Equal("earlier" + sNL + "W0574: Warning: wall temperature -1.00 °C at or below the freezing point 0.00 °C", sErrMsg);

            cUtilTherm.CheckFreezPoint(-1.0, 0.0, true, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5567: Error: wall temperature -1.00 °C at or below the freezing point 0.00 °C", sErrMsg);

            lngErr = 0;
            sErrMsg = "";
            cUtilTherm.CheckFreezPoint(0.5, 0.0, false, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            // The second value shown is the freezing point plus 1 K.
            Assert.Equal("W0572: Warning: wall temperature 0.50 °C less than 1 K above the freezing point, below 1.00 °C", sErrMsg);

            sErrMsg = "";
            cUtilTherm.CheckFreezPoint(-400.0, -300.0, true, ref lngErr, ref sErrMsg);
            // With the flag true, 0.5 above a freezing point of 0 adds nothing, unlike the W0572
            // warning when it is false.
            cUtilTherm.CheckFreezPoint(0.5, 0.0, true, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            Assert.Equal("", sErrMsg);
        }

        [Fact]
        public void Get_FlowConfiguration_Counter() {
            Assert.False(cUtilTherm.Get_FlowConfiguration(0, 0));
            Assert.True(cUtilTherm.Get_FlowConfiguration(2, 1));
            Assert.True(cUtilTherm.Get_FlowConfiguration(1, 0));
        }

        [Fact]
        public void CheckMinTWall_WarningAndNominal() {
            long lngErr = 0;
            string sErrMsg = "";
            cUtilTherm.CheckMinTWall(4.0, 0.0, 3.0, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            // The 2.00 is the mean of 4 and 0, below the minimum 3. The extra true turns this
            // warning into error W5576, which replaces it.
            Assert.Equal("W0902: Warning: mean wall temperature 2.00 °C below the minimum 3.00 °C", sErrMsg);

            cUtilTherm.CheckMinTWall(4.0, 0.0, 3.0, ref lngErr, ref sErrMsg, true);
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5576: Error: mean wall temperature 2.00 °C below the minimum 3.00 °C", sErrMsg);
        }

        [Fact]
        public void CheckFoulingBrineSide_Range() {
            long lngErr = 0;
            string sErrMsg = "";
            cUtilTherm.CheckFoulingBrineSide(0.0001, 0.00002, 0.0002, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            Assert.Equal("", sErrMsg);

            // Below the minimum but not below 0 only warns and leaves lngErr at 0.
            cUtilTherm.CheckFoulingBrineSide(0.00001, 0.00002, 0.0002, ref lngErr, ref sErrMsg);
            Assert.Equal(0, lngErr);
            Assert.Equal("W0017: Warning: fouling 1.0E-05 m²K/W below the minimum 2.0E-05 m²K/W", sErrMsg);

            // The flag true switches the unit to % and the format from exponent to one decimal,
            // matching percent limits 10 and 50.
            cUtilTherm.CheckFoulingBrineSide(5.0, 10.0, 50.0, ref lngErr, ref sErrMsg, true);
            Assert.EndsWith(sNL + "W0017: Warning: fouling 5.0 % below the minimum 10.0 %", sErrMsg);

            // A negative value is an error with 0 as the bound, and it replaces the earlier
            // warnings.
            cUtilTherm.CheckFoulingBrineSide(-1.0, 0.00002, 0.0002, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5517: Error: fouling -1.0E+00 m²K/W below 0 m²K/W", sErrMsg);

            cUtilTherm.CheckFoulingBrineSide(-5.0, 10.0, 50.0, ref lngErr, ref sErrMsg, true);
            Assert.Equal("W5517: Error: fouling -5.0 % below 0.0 %", sErrMsg);

            cUtilTherm.CheckFoulingBrineSide(0.0005, 0.00002, 0.0002, ref lngErr, ref sErrMsg);
            Assert.Equal("W5518: Error: fouling 5.0E-04 m²K/W above the maximum 2.0E-04 m²K/W", sErrMsg);

            cUtilTherm.CheckFoulingBrineSide(60.0, 10.0, 50.0, ref lngErr, ref sErrMsg, true);
            Assert.Equal("W5518: Error: fouling 60.0 % above the maximum 50.0 %", sErrMsg);
        }

        [Fact]
        public void CalculateDT_CounterParallelCrossing() {
            long lngErr = -1;
            string sErrMsg = "";
            double DT1 = 0.0;
            double DT2 = 0.0;
            // water 12 -> 7, refrigerant 0 -> 2
            cUtilTherm.CalculateDT(true, 2.0, 7.0, 0.0, 12.0, ref DT1, ref DT2, ref lngErr, ref sErrMsg);
            // Argument order is refrigerant out, water out, refrigerant in, water in.
            // Counter-current pairs water in with refrigerant out: 12 − 2 and 7 − 0.
            Assert.Equal((10.0, 7.0, 0L), (DT1, DT2, lngErr));
            cUtilTherm.CalculateDT(false, 2.0, 7.0, 0.0, 12.0, ref DT1, ref DT2, ref lngErr, ref sErrMsg);
            Assert.Equal((12.0, 5.0, 0L), (DT1, DT2, lngErr));
            Assert.Equal("", sErrMsg);

            // A refrigerant outlet of 14 gives DT1 = 12 − 14 = −2.
            cUtilTherm.CalculateDT(true, 14.0, 7.0, 0.0, 12.0, ref DT1, ref DT2, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5504: Error: temperature difference DT1 -2.00 not positive", sErrMsg);
            // A refrigerant inlet of 8 gives DT2 = 7 − 8 = −1.
            cUtilTherm.CalculateDT(true, 2.0, 7.0, 8.0, 12.0, ref DT1, ref DT2, ref lngErr, ref sErrMsg);
            Assert.Equal(500000, lngErr);
            Assert.Equal("W5503: Error: temperature difference DT2 -1.00 not positive", sErrMsg);
        }

        [Fact]
        public void CheckReynoldsN_Regimes() {
            long lngErr = 0;
            string sErrMsg = "";
            cUtilTherm.CheckReynoldsN(2000.0, ref lngErr, ref sErrMsg);
            Assert.Equal("", sErrMsg);
            cUtilTherm.CheckReynoldsN(500.0, ref lngErr, ref sErrMsg);
            Assert.Equal("W0950: Warning: Reynolds number 500 below 1000, transitional flow", sErrMsg);
            // 50 yields only the laminar warning, not the transitional one again. Warnings never
            // set lngErr, so it stays 0.
            cUtilTherm.CheckReynoldsN(50.0, ref lngErr, ref sErrMsg);
            Assert.Equal("W0950: Warning: Reynolds number 500 below 1000, transitional flow" + sNL
                + "W0951: Warning: Reynolds number 50 below 100, laminar flow", sErrMsg);
            Assert.Equal(0, lngErr);
        }
    }
}
