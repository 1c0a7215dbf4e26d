/*
 * Converts between a DateTime and a signed count of whole seconds from the fixed instant
 * CStyleDatetimeMinValue; 10,000,000 DateTime ticks make one second.
 */
using System;
using Bralefen.Serialization;

namespace Bralefen.Types
{
    public static class CStyleDatetimeConverter
    {
        const long CStyleDatetimeMinValue = 621356256000000000;
        const long CStyleToCShapDatetimeTickRate = 10000000;

        public static DateTime ConvertCStyleTicksToCShapDatetime(int CStyleDatetimeTick)
        {
            return new DateTime(CStyleDatetimeMinValue + CStyleDatetimeTick * CStyleToCShapDatetimeTickRate);
        }

        public static int ConvertCShapDatetimeToCStyleTicks(DateTime cShapDateteim)
        {
            // The division truncates toward zero.
            return (int)((cShapDateteim.Ticks - CStyleDatetimeMinValue) / CStyleToCShapDatetimeTickRate);
        }
    }
}
