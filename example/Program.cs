/*
 * Runs one sample cooler through cUtilTherm and prints each result: flow per tube and mass flux,
 * the two end temperature differences, their log mean with its correction factor, and a Reynolds
 * check. The end differences feed CalcLMTD and the mass flux feeds the Reynolds number. One lngErr
 * and sErrMsg pair passes by ref through every call that reports problems, so warnings from all
 * steps collect for the final print.
 */
using System;
using clUtilTherm;

namespace Example {
    public class cProgram {
        public static void Main() {
            // a water cooler: 6 kg/s, 48 tubes of 20 mm in 4 circuits, all on, 2 passes;
            // water 12 -> 7 °C against refrigerant 0 -> 2 °C
            long lngErr = 0;
            string sErrMsg = "";
            double DT1 = 0.0;
            double DT2 = 0.0;

            double rWMt = cUtilTherm.Get_rWMT(6.0, 48.0, 4.0, 4.0, 2.0);
            double Gt = cUtilTherm.Get_Gt(rWMt, 0.02);
            Console.WriteLine("flow per tube: " + rWMt.ToString("0.000") + " kg/s, mass flux: " + Gt.ToString("0.0") + " kg/(m²s)");

            bool boCounterC = cUtilTherm.Get_FlowConfiguration(0, 1);
            // For these temperatures the tests expect 10 and 7 when counter-current (12 − 2, 7 −
            // 0) and 12 and 5 when parallel (12 − 0, 7 − 2).
            cUtilTherm.CalculateDT(boCounterC, 2.0, 7.0, 0.0, 12.0, ref DT1, ref DT2, ref lngErr, ref sErrMsg);
            Console.WriteLine("counter-current: " + boCounterC + ", DT1: " + DT1.ToString("0.00") + " K, DT2: " + DT2.ToString("0.00") + " K");

            double LMTD = cUtilTherm.CalcLMTD(DT1, DT2, ref lngErr, ref sErrMsg);
            double Tfactor = cUtilTherm.Get_TFactor(1, 0.0, 2.0, 12.0, 7.0, ref lngErr, ref sErrMsg);
            Console.WriteLine("LMTD: " + LMTD.ToString("0.000") + " K, correction factor: " + Tfactor.ToString("0.0000"));

            // Re = Gt * dm / viscosity of water at about 10 °C
            cUtilTherm.CheckReynoldsN(Gt * 0.02 / 0.0013, ref lngErr, ref sErrMsg);
            Console.WriteLine("error: " + lngErr + ", messages: " + (sErrMsg == "" ? "none" : sErrMsg));
        }
    }
}
