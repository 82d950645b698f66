/*
 * Plain data holder with public mutable fields: one integer, eight doubles and one string, and no
 * methods.
 */
using System;

namespace ScriptEngine
{
    public class Move
    {
        public int Type;

        public double PX;

        public double PY;

        public double PZ;

        public double CX;

        public double CY;

        public double CZ;

        public double F;

        public double S;

        public string T;
    }
}
