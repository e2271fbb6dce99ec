/*
 * Static thermal helpers for a heat-exchanger calculation. They turn a mass flow into a per-tube
 * mass velocity and derive the log-mean temperature difference and its correction factor for
 * several flow arrangements. They also estimate refrigerant dew temperatures and range-check wall
 * temperature, fouling and Reynolds number. No state is shared: results come back as return values
 * or through ref lngErr/sErrMsg pairs, where 500000 marks an error. Get_TFactor derives R and P
 * and hands them to the private Get_TFactor_RP, and CalculateDT yields DT1/DT2 in the sign
 * convention that CalcLMTD checks.
 */
using System;
using clDeclare;

namespace clUtilTherm {
    public class cUtilTherm {
        /// <summary>
        /// Divides rWM by the flow share NTT / NC * NC_ON / rNPasses, e.g. rWM=10, NTT=100, NC=4,
        /// NC_ON=2, rNPasses=5 gives 100/4*2/5=10 and a result of 1; a zero divisor yields infinity
        /// or NaN, not an exception.
        /// </summary>
        public static double Get_rWMT(double rWM, double NTT, double NC, double NC_ON, double rNPasses) {
            return rWM / (NTT / NC * NC_ON / rNPasses);
        }

        /// <summary>
        /// Divides by the circular area pi*dm²/4; for dm=0.02 the area is about 3.1416e-4, so
        /// rWMt=0.1 gives about 318.3.
        /// </summary>
        public static double Get_Gt(double rWMt, double dm) {
            return rWMt / (System.Math.PI * System.Math.Pow(dm, 2) / 4.0);
        }

        /// <summary>
        /// Returns the log-mean of two end temperature differences; on rejected input or an
        /// exception it returns the initial -1.0000000409184788E+35 value with lngErr set.
        /// </summary>
        public static double CalcLMTD(double DT1, double DT2, ref long lngErr, ref string sErrMsg) {
            //LMTD
            double dblLMTD = -1.0000000409184788E+35;
            const string sFunctName = "CalcLMTD";
            try {
                lngErr = 0;

                // Opposite signs would make DT1/DT2 negative and its logarithm undefined, so this
                // is reported as an error; a zero product is not caught here.
                if (DT1 * DT2 < 0) {
                    lngErr = 500000;
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5577", null, null, -999);
                    return dblLMTD;
                }
                // Nearly equal differences would give 0/0 in the log formula, so the limit value
                // |DT1| is used instead.
                if (System.Math.Abs(DT1 - DT2) <= 0.01) {
                    dblLMTD = System.Math.Abs(DT1);
                } else {
                    // Works for two negative differences too: DT1=-10, DT2=-5 gives (10-5)/ln(2) ≈
                    // 7.21, the same as for +10 and +5.
                    dblLMTD = (System.Math.Abs(DT1) - System.Math.Abs(DT2)) / System.Math.Log(DT1 / DT2);
                }

                return dblLMTD;
            } catch (Exception ex) {
                clUtilities.cExceptions.ManageError(sFunctName, ex, ref lngErr, ref sErrMsg);
                return dblLMTD;
            }
        }

        public static double Get_TFactor(int iType, double Tspi, double Tspo, double TRi, double TRo, ref long lngErr, ref string sErrMsg) {
            double dblTfactor = -1.0000000409184788E+35;
            double P = -1.0000000409184788E+35;
            double R = -1.0000000409184788E+35;
            const string sFunctName = "Get_TFactor";
            try {
                lngErr = 0;

                // R is the ratio of the two temperature spans and P the rise of one stream over
                // the maximum span; e.g. Tspi=10, Tspo=20, TRi=40, TRo=30 gives R=1 and P=0.333.
                // Equal Tspo and Tspi give an infinite or NaN R.
                R = (TRi - TRo) / (Tspo - Tspi);
                P = (Tspo - Tspi) / (TRi - Tspi);
                // A negative R is clamped to 0 so the square root and logarithms below stay on the
                // expected branch.
                if (R < 0) {
                    R = 0;
                }
                dblTfactor = Get_TFactor_RP(iType, R, P, ref lngErr, ref sErrMsg);

                return dblTfactor;
            } catch (Exception ex) {
                clUtilities.cExceptions.ManageError(sFunctName, ex, ref lngErr, ref sErrMsg);
                return dblTfactor;
            }
        }

        /// <summary>
        /// Maps iType to the LMTD correction factor: 0 and 2 give 1.0, 1 and 3 use the R-P
        /// formulas, and any other value returns 0.0 with lngErr set.
        /// </summary>
        private static double Get_TFactor_RP(int iType, double R, double P, ref long lngErr, ref string sErrMsg) {
            double Pmax = -1.0000000409184788E+35;
            double dummy = -1.0000000409184788E+35;
            double A = -1.0000000409184788E+35;
            double n = -1.0000000409184788E+35;
            double Rm1 = -1.0000000409184788E+35;
            double P2 = -1.0000000409184788E+35;
            double CorrFactor = -1.0000000409184788E+35;
            double LMTDCF = -1.0000000409184788E+35;
            const string sFunctName = "Get_TFactor_RP";
            try {
                lngErr = 0;

                switch (iType) {
                    case 0:
                    case 2:
                        LMTDCF = 1.0;
                        break;

                    case 1:
                        dummy = System.Math.Sqrt(1.0 + System.Math.Pow(R, 2));
                        // Pmax is where 2 - P*(1+R+dummy) in the CorrFactor logarithm reaches
                        // zero, so P must stay below it.
                        Pmax = 2.0 / (1.0 + R + dummy);

                        // A P equal to Pmax within 4 decimals is nudged down by Pmax/4000 to keep
                        // the logarithm finite.
                        if (System.Math.Round(P - Pmax, 4) == 0.0) {
                            P = Pmax - (Pmax / 4000.0);
                        }
                        // A P beyond Pmax is mirrored back below it, e.g. Pmax=0.5 and P=0.52
                        // becomes 0.48.
                        if (P > Pmax) {
                            P = Pmax - (P - Pmax);
                        }

                        // When R is about 1 the general term divides by 1-R≈0, so its limit
                        // P/(1-P) is used.
                        if (System.Math.Round(R - 1.0, 3) == 0.0) {
                            Rm1 = P / (1.0 - P);
                        } else {
                            Rm1 = System.Math.Log((1.0 - R * P) / (1.0 - P)) / (1.0 - R);
                        }

                        CorrFactor = 1.0 / dummy * System.Math.Log((2.0 - P * (1.0 + R - dummy)) / (2.0 - P * (1.0 + R + dummy)));

                        LMTDCF = Rm1 / CorrFactor;
                        break;

                    case 3:
                        // n is fixed at 2; A is raised to 1/n below to turn the overall P into a
                        // per-pass value P2.
                        n = 2.0;
                        dummy = System.Math.Sqrt(1.0 + System.Math.Pow(R, 2.0));
                        A = (P * R - 1) / (P - 1);

                        if (System.Math.Round(R, 3) == 0.0) {
                            // With R about 1, Pmax is 2n/(2n+√2) = 4/(4+1.414) ≈ 0.739.
                            Pmax = 1.0;
                        } else if (System.Math.Round(R - 1.0, 3) == 0.0) {
                            Pmax = 2.0 * n / (2.0 * n + System.Math.Sqrt(2.0));
                        } else {
                            // P2 is used here only as a temporary for Pmax and is overwritten by
                            // the per-pass value below.
                            P2 = (dummy - R + 1.0) / (dummy + R - 1.0);
                            Pmax = (System.Math.Pow(P2, n) - 1.0) / (System.Math.Pow(P2, n) - R);
                        }

                        if (System.Math.Round(P - Pmax, 4) == 0.0) {
                            P = Pmax - (Pmax / 4000.0);
                        }
                        if (P > Pmax) {
                            P = Pmax - (P - Pmax);
                        }

                        if (System.Math.Round(R - 1.0, 3) == 0.0) {
                            // R about 1 uses the closed form P/(n - P(n-1)) for the per-pass
                            // value, avoiding the 1-R denominator.
                            P2 = P / (n - P * (n - 1.0));
                            Rm1 = P2 / (1.0 - P2);
                        } else {
                            P2 = (1.0 - System.Math.Pow(A, 1.0 / n)) / (R - System.Math.Pow(A, 1.0 / n));
                            Rm1 = System.Math.Log((1.0 - R * P2) / (1.0 - P2)) / (1.0 - R);
                        }

                        // Unlike case 1, the correction uses the per-pass P2 rather than the
                        // overall P.
                        CorrFactor = 1.0 / dummy * System.Math.Log((2.0 - P2 * (1.0 + R - dummy)) / (2.0 - P2 * (1.0 + R + dummy)));

                        LMTDCF = Rm1 / CorrFactor;
                        break;

                    default:
                        LMTDCF = 0.0;
                        lngErr = 500000;
                        sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5001", iType, null, -999);
                        break;
                }

                return LMTDCF;
            } catch (Exception ex) {
                clUtilities.cExceptions.ManageError(sFunctName, ex, ref lngErr, ref sErrMsg);
                return LMTDCF;
            }
        }

        /// <summary>
        /// Solves for a new dew temperature, assuming it equals rTdewOld, by an exponential
        /// relation with C=exp(b/a). E.g. a=10/5=2, shTi=20, shTo=12, rTdewOld=5, rTstart=3 gives
        /// b=6, C≈20.09, D=14, and a result of about 13.69. C=1 (b=0) divides by zero.
        /// </summary>
        public static double CalcTdew_Evap(double HTCDT_prj, double HTCeff, double shTi, double shTo, double rTdewOld, double rTstart, bool boCounter) {
            double a = -1.0000000409184788E+35;
            double b = -1.0000000409184788E+35;
            double C = -1.0000000409184788E+35;

            a = HTCDT_prj / HTCeff;
            b = (shTi - shTo) - (rTdewOld - rTstart);

            double D = shTo - rTstart + rTdewOld; //annahme Tdew = Tdew_old

            C = System.Math.Exp(b / a);

            return (D * C - shTi) / (C - 1); //Tdew = f(Trefr*)
        }

        /// <summary>
        /// Estimates the next refrigerant temperature from the earlier entries 1..J, so both arrays
        /// need at least J+1 elements and index 0 is never read.
        /// </summary>
        public static double CalcNextRefTemp(int J, double[] v_rTdewOld, double[] v_M, double Tnew) {
            double dblNextRefTemp = -1.0000000409184788E+35;
            double dblTdewP = -1.0000000409184788E+35;
            double dblTdewN = -1.0000000409184788E+35;
            // Starts high so the first non-negative v_M becomes the positive-side minimum; the
            // next line starts low for the negative side.
            double dblMinHTCp = 1.0000000409184788E+35;
            double dblMinHTCn = -1.0000000409184788E+35;
            bool boMinHTCp = false;
            bool boMinHTCn = false;
            int m = -1;

            // only first refrigerant
            if (J == 0) {
                dblNextRefTemp = Tnew;
                return dblNextRefTemp;
            }

            // one ore more other refrigerants
            for (m = 1; m <= J; m++) {
                // Picks the non-negative v_M nearest zero and the negative v_M nearest zero, each
                // with its dew temperature; on ties the lower index wins because the comparisons
                // are strict.
                if (v_M[m] >= 0) {
                    if (v_M[m] < dblMinHTCp) {
                        dblMinHTCp = v_M[m];
                        dblTdewP = v_rTdewOld[m];
                        boMinHTCp = true;
                    }
                    //Else: do nothing
                } else {
                    if (v_M[m] > dblMinHTCn) {
                        dblMinHTCn = v_M[m];
                        dblTdewN = v_rTdewOld[m];
                        boMinHTCn = true;
                    }
                    //Else: do nothing
                }
            }
            //weighed average
            if (boMinHTCp) {
                if (boMinHTCn) {
                    // Each side's dew temperature is weighted by the other side's magnitude, e.g.
                    // v_M 2 and -6 with dew temperatures 10 and 4 give (6*10+2*4)/8 = 8.5. The
                    // denominator is positive because the negative side is strictly below zero.
                    dblNextRefTemp = (System.Math.Abs(dblMinHTCn) * dblTdewP + dblMinHTCp * dblTdewN) / (System.Math.Abs(dblMinHTCn) + dblMinHTCp);
                } else {
                    // With only one sign present there is nothing to interpolate between, so Tnew
                    // is used.
                    dblNextRefTemp = Tnew;
                }
            } else {
                dblNextRefTemp = Tnew;
            }


            return dblNextRefTemp;
        }

        public static double GetMarginHTC(cRefData RP) {
            double dblMarginHTC = -1.0000000409184788E+35;
            double dblVapourMargin = RP.Tdew;
            double dblSuperheatMargin = RP.DTsuph;

            return dblMarginHTC;
        }

        public static void CheckFreezPoint(double Twall, double dblFP, bool boStopAll, ref long lngErr, ref string sErrMsg, bool boR1 = true, bool boR1Nom = true) {
            const float FPMarg = 1.0f;

            // A freezing point below -275 skips every check.
            if (dblFP < -275.0) {
                return;
            }

            //LogB input error
            if (boStopAll) {
                // With boStopAll only a wall at or below the freezing point is reported, as an
                // error; the margin band is not checked.
                if (Twall <= dblFP) {
                    lngErr = 500000;
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5567", Twall.ToString("0.00"), dblFP.ToString("0.00"), 1);
                    return;
                }
            } else {
                //LogB input error
                if (Twall <= dblFP) {
                    // Only boR1 sets lngErr; the other branches pass the current sErrMsg to
                    // FormatMessage and leave lngErr untouched, while errors pass an empty string.
                    if (boR1) {
                        lngErr = 500000;
                        sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5569", Twall.ToString("0.00"), dblFP.ToString("0.00"), 1);
                        return;
                    } else if (boR1Nom) {
                        sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0574", Twall.ToString("0.00"), dblFP.ToString("0.00"), 1);
                        return;
                    } else {
                        //LogB input warning
                        sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0571", Twall.ToString("0.00"), dblFP.ToString("0.00"), 1);
                        return;
                    }
                } else if (Twall - dblFP < FPMarg) {
                    if (boR1) {
                        //LogB input warning
                        sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0572", Twall.ToString("0.00"), (dblFP + FPMarg).ToString("0.00"), 1);
                        return;
                    } else if (boR1Nom) {
                        //LogB input warning
                        sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0573", Twall.ToString("0.00"), (dblFP + FPMarg).ToString("0.00"), 1);
                        return;
                    } else {
                        //LogB input warning
                        sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0570", Twall.ToString("0.00"), (dblFP + FPMarg).ToString("0.00"), 1);
                        return;
                    }
                }
                //Else: do nothing
            }
            //Else: do nothing
        }

        /// <summary>
        /// Returns false only when iConfig is 0 or 2 and FlowType is 0; every other combination
        /// returns true.
        /// </summary>
        public static bool Get_FlowConfiguration(int iConfig, int FlowType) {
            bool boFlowConfiguration = false;

            if ((iConfig == 0) || (iConfig == 2)) {
                //(counterflow or cross flow
                if (FlowType == 0) {
                    boFlowConfiguration = false;
                } else {
                    boFlowConfiguration = true;
                }
            } else {
                //parallel (iConfig == 1) or multi pass parallel flow (iConfig == 3)
                boFlowConfiguration = true;
            }

            return boFlowConfiguration;
        }

        public static void CheckMinTWall(double wTo, double Tdew, double minTWall, ref long lngErr, ref string sErrMsg, bool boR1Nom = false) {

            // The wall temperature is taken as the mean of wTo and Tdew, e.g. 6 and 2 give 4,
            // which is flagged if minTWall is 5.
            double tWall = (wTo + Tdew) / 2.0;
            if (tWall < minTWall) {
                // boR1Nom turns the finding into an error with lngErr set; otherwise it is only a
                // warning.
                if (boR1Nom) {
                    lngErr = 500000;
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5576", tWall.ToString("0.00"), minTWall.ToString("0.00"), 1);
                } else {
                    sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0902", tWall.ToString("0.00"), minTWall.ToString("0.00"), 1);
                }
            }

        }

        public static void CheckFoulingBrineSide(double Fouling, double wFoulingMin, double wFoulingMax, ref long lngErr, ref string sErrMsg, bool boPercent = false) {

            // Negative fouling and fouling above the maximum are errors; values below the minimum
            // only warn, and values in range leave lngErr and sErrMsg unchanged.
            if (Fouling < 0) {
                lngErr = 500000;
                // boPercent picks plain one-decimal formatting instead of scientific notation,
                // plus a different last argument for FormatMessage.
                if (boPercent) {
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5517", Fouling.ToString("0.0"), "0.0", 25);
                } else {
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5517", Fouling.ToString("0.0##E+00"), "0", 22);
                }
            } else if (Fouling < 0.997 * wFoulingMin) {
                if (boPercent) {
                    sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0017", Fouling.ToString("0.0"), wFoulingMin.ToString("0.0"), 25);
                } else {
                    sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0017", Fouling.ToString("0.0##E+00"), wFoulingMin.ToString("0.0##E+00"), 22);
                }
            } else if (Fouling > wFoulingMax) {
                lngErr = 500000;
                if (boPercent) {
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5518", Fouling.ToString("0.0"), wFoulingMax.ToString("0.0"), 25);
                } else {
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5518", Fouling.ToString("0.0##E+00"), wFoulingMax.ToString("0.0##E+00"), 22);
                }
            }

        }

        public static void CalculateDT(bool boCounterC, double rTdew, double wTo, double rTstart, double wTi, ref double DT1, ref double DT2, ref long lngErr, ref string sErrMsg) {
            lngErr = 0;

            // In counterflow each fluid inlet pairs with the other fluid's outlet; otherwise the
            // inlets pair up. E.g. counterflow with wTi=12, rTdew=2, wTo=7, rTstart=3 gives DT1=10
            // and DT2=4.
            if (boCounterC) {
                DT1 = wTi - rTdew;
                DT2 = wTo - rTstart;
            } else {
                DT1 = wTi - rTstart;
                DT2 = wTo - rTdew;
            }

            // A negative product means exactly one difference is negative, so only one of the two
            // messages is written; a zero difference is not flagged.
            if (DT1 * DT2 < 0) {
                lngErr = 500000;
                if (DT1 <= 0) {
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5504", DT1.ToString("0.00"), null, -999);
                }
                if (DT2 <= 0) {
                    sErrMsg = clUtilities.cExceptions.FormatMessage("", "W5503", DT2.ToString("0.00"), null, -999);
                }
            }
        }

        public static void CheckReynoldsN(double Reynolds, ref long lngErr, ref string sErrMsg) {

            double b = 100;
            double t = 1000.0;
            // Above 1000 nothing is reported, from over 100 up to 1000 one warning quotes 1000,
            // and at or below 100 another quotes 100; lngErr is never set.
            if (Reynolds > t) {
                return;
            } else if (Reynolds > b) {
                sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0950", Reynolds.ToString("0"),
                    t.ToString("0"), 18);
            } else {
                sErrMsg = clUtilities.cExceptions.FormatMessage(sErrMsg, "W0951", Reynolds.ToString("0"),
                    b.ToString("0"), 18);
            }

        }
    }
}
