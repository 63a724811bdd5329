/*
 * Pairs an integer result with an untyped object payload in plain read-write properties with no
 * validation, so callers must cast Data themselves.
 */
using System;

namespace MiriNia.Okey
{
    public class OkeyResult
    {
        private int _result;
        private Object _data;

        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public Object Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
