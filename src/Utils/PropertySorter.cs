using System;
using System.Collections;
using System.ComponentModel;

namespace SystemFrameworks.Utils {

    /// <summary>
    /// This when used ensures that all the properties are sorted in the order
    /// which they are meant to.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter {

        /// <summary>
        /// Properties supported in the grid.
        /// </summary>
        /// <param name="context">The type descriptor context.</param>
        /// <returns>True if supported.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }

        /// <summary>
        /// Gets all the properties sorted in a particular order. 
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="value">The value.</param>
        /// <param name="attributes">Atributes applied to level.</param>
        /// <returns>The properties.</returns>
        public override PropertyDescriptorCollection GetProperties(
                    ITypeDescriptorContext context,
                    object value, Attribute[] attributes) {
            PropertyDescriptorCollection pdc =
                TypeDescriptor.GetProperties(value, attributes);
            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc) {
                // Properties without PropertyOrderAttribute get order 0, so they sort before any
                // property with a positive order.
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null) {
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                } else {
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }
            orderedProperties.Sort();
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties) {
                propertyNames.Add(pop.Name);
            }
            // The descriptors are reordered by name to follow the sorted order.
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }

    }

    /// <summary>
    /// Attribute used to denote the order which a property should display in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute {

        private int _order;

        public PropertyOrderAttribute(int order) {
            _order = order;
        }

        public int Order {
            get {
                return _order;
            }
        }
    }

    public class PropertyOrderPair : IComparable {
        private int _order;
        private string _name;

        public string Name {
            get {
                return _name;
            }
        }

        public PropertyOrderPair(string name, int order) {
            _order = order;
            _name = name;
        }

        /// <summary>
        /// Comparison function used to sort the list of properties.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>An int value based on how its sorted.</returns>
        public int CompareTo(object obj) {
            // Lower order first; equal orders fall back to a culture-sensitive name comparison.
            // The argument must be a PropertyOrderPair or the cast throws.
            int comp = ((PropertyOrderPair)obj)._order;
            if (comp == _order) {
                string otherName = ((PropertyOrderPair)obj)._name;
                return string.Compare(_name, otherName);
            }
            else if (comp > _order) {
                return -1;
            }
            return 1;
        }
    }
}
