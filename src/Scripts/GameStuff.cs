/*
 * Precomputes tyre force curves from RGKCar_Wheel once, then answers force queries by table lookup
 * scaled linearly with load.
 */
using UnityEngine;
public class MathTools {
    static bool
        isInit = false;
    private static float[]
        side4k = new float[41],
        side2k = new float[41],
        side6k = new float[41];

    public static void Init() {
        if (isInit) {
            return;
        }
        isInit = true;


        // Stores one entry per whole degree from 0 to 40, at loads of 2000, 4000 and 6000. Init
        // must run before any lookup.
        for (int i = 0; i <= 40; i++) {
            side2k[i] = RGKCar_Wheel.CalcLateralForce(2000, i * Mathf.Deg2Rad);
            side4k[i] = RGKCar_Wheel.CalcLateralForce(4000, i * Mathf.Deg2Rad);
            side6k[i] = RGKCar_Wheel.CalcLateralForce(6000, i * Mathf.Deg2Rad);
        }

        for (int i = 0; i <= 100; i++) {
            lon[i] = RGKCar_Wheel.CalcLongitudinalForce(4000, i * 0.01f);
        }
    }

    public static float GetSideForce(float fz, float angle) {
        angle = Mathf.Min(angle * Mathf.Rad2Deg, 40);
        // The load picks the nearest table and scales its value. For example, fz 3500 at 0.3 rad
        // reads side4k[17] and multiplies it by 0.875.
        if (fz < 3000) {
            return fz / 2000f * side2k[(int)angle];
        } else if (fz < 5000) {
            return fz / 4000f * side4k[(int)angle];
        } else {
            return fz / 6000f * side6k[(int)angle];
        }
    }

    private static float[]
        lon = new float[101];
    public static float GetLonForce(float fz, float slip) {
        // Slip is clamped at 1 and truncated to hundredths, so a slip of 0.257 reads lon[25].
        slip = Mathf.Min(slip * 100, 100);
        return fz / 4000f * lon[(int)slip];
    }

}
