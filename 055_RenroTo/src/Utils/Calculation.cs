/*
 * Converts between flow in l/s, pressure drop in Pa, Kv and zeta using fixed formulas. Each method
 * writes its result to an out parameter and always returns 0.
 */
using System;

namespace RenroTo.Utils;

public static class Calculation
{
    public static int CalculateKv_ByQvAndDp(out double param_Kv_m3h_bar, double param_Qv_ls, double param_Dp_Pa)
    {
        // Example: Qv 10 l/s and Dp 400 Pa give 36 / √4 = 18. CalculateQ and CalculateDp invert
        // this back to 10 and 400.
        param_Kv_m3h_bar = param_Qv_ls/1000*3600/Math.Sqrt(param_Dp_Pa/100);

        return 0;
    }

    public static int CalculateKv_ByZetaAndDiameter(out double param_Kv_m3h_bar, double param_Zeta, double param_Diameter_mm)
    {
        param_Kv_m3h_bar = Math.Sqrt(Math.Pow(param_Diameter_mm,4)/(param_Zeta*626.3));       

        return 0; 
    }

    public static int CalculateZeta(out double param_Zeta, double param_Kv, double param_Diameter_mm)
    {
        // A diameter of -999 or 0 yields the -999 marker instead of a computed zeta.
        if (param_Diameter_mm == (-999) || param_Diameter_mm == 0)
        {
            param_Zeta = -999;
        }
        else
        {
            param_Zeta = Math.Pow(param_Diameter_mm,4)/(Math.Pow(param_Kv, 2)*626.3);
        }
    
        return 0;
    }

    public static int CalculateQ(out double param_Qv_ls, double param_Kv, double param_Dp_Pa)
    {
        param_Qv_ls = param_Kv*Math.Sqrt(param_Dp_Pa/100)*1000/3600;

        return 0;
    }

    public static int CalculateDp(out double param_Dp_Pa, double param_Kv, double param_Qv_ls)
    {
        param_Dp_Pa = Math.Pow(param_Qv_ls/1000*3600/param_Kv, 2)*100;

        return 0;
    }
}
