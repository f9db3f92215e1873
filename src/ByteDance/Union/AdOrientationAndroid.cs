/*
 * Converts an AdOrientation into the integer code passed to Android: Vertical becomes 1 and
 * Horizontal becomes 2, while any other value throws NotSupportedException.
 */
using System;
using UnityEngine;

namespace ByteDance.Union {
    internal static class AdOrientationAndroid {
        public static int ToAndroid(this AdOrientation orientation) {
            switch (orientation) {
                case AdOrientation.Vertical:
                    return 1;

                case AdOrientation.Horizontal:
                    return 2;

                default:
                    throw new NotSupportedException($"Unknown AdOrientation: {orientation}");
            }
        }
    }
}
