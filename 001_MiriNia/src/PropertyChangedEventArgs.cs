/*
 * Bundles a property name, a value and an integer side; all three are set only through the
 * constructor, and the private setters keep them fixed afterwards.
 */
namespace MiriNia
{
    public class PropertyChangedEventArgs 
    {
        private string _property;
        private object _value;
        private int _side;

        /// <summary>
        /// No argument is checked, so a null property or value and any side number are stored as
        /// given.
        /// </summary>
        public PropertyChangedEventArgs(string property, object value, int side)
        {
            Property = property;
            Value = value;
            Side = side;
        }

        public string Property
        {
            get { return _property; }
            private set { _property = value; }
        }

        public object Value
        {
            get { return _value; }
            private set { _value = value; }
        }

        public int Side
        {
            get { return _side; }
            private set { _side = value; }
        }
    }
}
