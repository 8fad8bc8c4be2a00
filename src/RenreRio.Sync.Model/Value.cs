/*
 * Holds one named, typed value and converts whatever input it receives into the form its ValueType
 * expects. The constructors settle ValueType and CanBeNull first, either inferring them from the
 * input's runtime type or taking them as given, and then pass the input to SetValue. SetValue
 * either copies from another Value of the same type or converts the input, throwing
 * ArgumentException when nothing fits. The ValueAs* accessors read the stored object back, and
 * Equals builds on them to compare across representations, including date text against date values
 * and doubles rounded to Precision. The Set methods change the instance in place and return it for
 * chaining.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    [DataContract]
    public class Value : IValue, ICloneable
    {
        /// <summary>
        /// The stored form depends on ValueType: int, long, double, bool or DateTime for those
        /// types, string for String and ListOfValues, long for Relation and List&lt;string&gt; for
        /// RelationMultiple.
        /// </summary>
        [DataMember]
        private object _value;

        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public ValueType ValueType { get; private set; }

        [DataMember]
        public bool IsDefault { get; private set; }

        /// <summary>
        /// Not marked DataMember, so DataContract serialization drops this flag and
        /// NameIsNonUnique; both start false and are set only through their Set methods.
        /// </summary>
        public bool IsCustomForSync { get; private set; }

        public bool NameIsNonUnique { get; private set; }

        [DataMember]
        public string KnownId { get; private set; }

        [DataMember]
        public bool CanBeNull { get; private set; }

        /// <summary>
        /// Decimal places used by EqualsDouble; set only by the private constructor, so values
        /// built with the public constructor keep 0.
        /// </summary>
        [DataMember]
        public int Precision { get; private set; }

        /// <summary>
        /// When isDefault is true or valueType is Invalid, the type and CanBeNull are inferred from
        /// the input and the passed valueType and canBeNull are ignored; a null input then cannot
        /// be inferred and throws. Example: ("n", 5L, true, "k") yields Long with CanBeNull true.
        /// </summary>
        public Value(string name, object value, bool isDefault, string knownId, ValueType valueType = ValueType.Invalid, bool canBeNull = false)
        {
            this.Name = name;
            this.IsDefault = isDefault;
            this.KnownId = knownId;

            if (isDefault || valueType == ValueType.Invalid)
                this.SetValueType(value);
            else
            {
                ValueType = valueType;
                CanBeNull = canBeNull;
            }

            this.SetValue(value);
        }

        /// <summary>
        /// Used by Create and both Clone methods; the type must be explicit, and IsDefault,
        /// IsCustomForSync and NameIsNonUnique are left false.
        /// </summary>
        private Value(string name, object value, string knownId, ValueType valueType, bool canBeNull, int precision = 0)
        {
            this.Name = name;
            this.KnownId = knownId;
            Precision = precision;

            if (valueType == ValueType.Invalid)
                throw new ArgumentException("The value type: \"Invalid\" is not allowed");

            this.ValueType = valueType;
            this.CanBeNull = canBeNull;

            this.SetValue(value);
        }

        /// <summary>
        /// Maps the runtime type to a ValueType; string, DateTime and long allow null later, while
        /// int, double and bool do not. Any other type, such as float or decimal, reaches the
        /// default branch and throws.
        /// </summary>
        private void SetValueType<T>(T value)
        {
            switch (value)
            {
                case int _:
                    this.ValueType = ValueType.Int;
                    this.CanBeNull = false;
                    break;
                case string _:
                    this.ValueType = ValueType.String;
                    this.CanBeNull = true;
                    break;
                case DateTime _:
                    this.ValueType = ValueType.DateTime;
                    this.CanBeNull = true;
                    break;
                case long _:
                    this.ValueType = ValueType.Long;
                    this.CanBeNull = true;
                    break;
                case double _:
                    this.ValueType = ValueType.Double;
                    this.CanBeNull = false;
                    break;
                case bool _:
                    this.ValueType = ValueType.Boolean;
                    this.CanBeNull = false;
                    break;
                default:
                    throw new ArgumentException($"Type \"{value?.GetType()}\" not supported");
            }
        }

        /// <summary>
        /// Passes isDefault as false, so an explicit valueType is kept with CanBeNull false, and
        /// the type is inferred only when valueType is left Invalid.
        /// </summary>
        [Obsolete("Use method \"Create\"")]
        public static IValue CreateDefault(string name, object defaultValue, string knownId = "", ValueType valueType = ValueType.Invalid)
        {
            return new Value(name, defaultValue, false, knownId, valueType);
        }

        /// <summary>
        /// Invalid throws here; precision only affects double comparison in Equals.
        /// </summary>
        public static IValue Create(string name, object value, string knownId, bool canBeNull, ValueType valueType, int precision = 0)
        {
            return new Value(name, value, knownId, valueType, canBeNull, precision);
        }

        /// <summary>
        /// Converts by the same rules as construction; if conversion throws, the previous stored
        /// value stays, because each branch assigns only on success.
        /// </summary>
        public IValue Set<T>(T value)
        {
            this.SetValue<T>(value);
            return this;
        }

        public IValue SetAsCustomForSync()
        {
            this.IsCustomForSync = true;
            return this;
        }

        public IValue SetNameAsNonUnique()
        {
            NameIsNonUnique = true;
            return this;
        }

        /// <summary>
        /// T is the compile-time type; the constructors pass object, so for them typeof(T) in the
        /// final error message is System.Object. For a non-nullable value-type T the null test is
        /// always false.
        /// </summary>
        private void SetValue<T>(T value)
        {
            if (value == null)
            {
                if (this.CanBeNull)
                    this._value = null;
                else
                    throw new ArgumentException($"Value of {ValueType} can't be null");
                return;
            }

            //If the parameter is the same type, just take the value without conversion. Reference type is used to store value.

            if (value is Value otherValue)
            {
                if (!otherValue.ValueType.Equals(this.ValueType))
                    throw new ArgumentException($"Value type  \"{otherValue.ValueType}\" does not match this object value type: \"{this.ValueType}\" {Environment.NewLine}" +
                                                "Name: " + otherValue.Name + "; known id: " + otherValue.KnownId);

                switch (this.ValueType)
                {
                    case ValueType.Invalid:
                        throw new ArgumentException("ValueType is invalid");
                    case ValueType.Int:
                        this._value = otherValue.ValueAsInt(); return;
                    case ValueType.Long:
                        this._value = otherValue.ValueAsLong(); return;
                    case ValueType.String:
                        this._value = otherValue.ValueAsString(); return;
                    case ValueType.Date:
                        this._value = otherValue.ValueAsDate(); return;
                    case ValueType.DateTime:
                        this._value = otherValue.ValueAsDateTime(); return;
                    case ValueType.Double:
                        this._value = otherValue.ValueAsDouble(); return;
                    case ValueType.Boolean:
                        this._value = otherValue.ValueAsBool(); return;
                    case ValueType.ListOfValues:
                        this._value = otherValue.ValueAsListOfValues(); return;
                    case ValueType.Relation:
                        this._value = otherValue.ValueAsRelation(); return;
                    case ValueType.RelationMultiple:
                        this._value = otherValue.ValueAsMultiplyRelation(); return;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // the current value is converted to target type 

            switch (this.ValueType)
            {
                case ValueType.Invalid:
                    throw new ArgumentException("ValueType is invalid");
                case ValueType.Int:
                    // Int keeps ints and otherwise parses the input's text with the current
                    // culture, so 5L becomes 5, while 3.7 fails and ends in the final throw.
                    if (value is int)
                    {
                        this._value = value;
                        return;
                    }
                    if (int.TryParse(value.ToString(), out var intValue))
                    {
                        this._value = intValue;
                        return;
                    }
                    break;
                case ValueType.Long:
                    // Int widens to long; other input is parsed with NumberStyles.Any and the
                    // invariant culture, which accepts group separators, so "1,000" gives 1000.
                    if (value is int)
                    {
                        this._value = Convert.ToInt64(value);
                        return;
                    }
                    
                    if (value is long)
                    {
                        this._value = value;
                        return;
                    }
                    if(long.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var longValue))
                    {
                        this._value = longValue;
                        return;
                    }
                    break;
                case ValueType.Double:
                    // Commas become dots before parsing, which allows only a decimal point and a
                    // leading sign: "3,5" gives 3.5, while "1,234.5" becomes "1.234.5" and fails.
                    if (value is double)
                    {
                        this._value = value;
                        return;
                    }

                    if (value is long || value is int)
                    {
                        this._value = Convert.ToDouble(value);
                        return;
                    }

                    if (double.TryParse(value.ToString().Replace(",", "."), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var doubleValue))
                    {
                        this._value = doubleValue;
                        return;
                    }
                    break;
                case ValueType.Boolean:
                    // bool.TryParse accepts only "True" or "False" text, ignoring case; "1" fails.
                    if (value is bool)
                    {
                        this._value = value;
                        return;
                    }
                    if (bool.TryParse(value.ToString(), out var boolValue))
                    {
                        this._value = boolValue;
                        return;
                    }
                    break;
                case ValueType.String:
                     // This type never throws. Int and long use ToString, and strings lose every
                     // single quote and their outer whitespace, so " 'ab' " gives "ab". Other
                     // input is tried as a whole number, then as a decimal formatted to two
                     // places, then as plain text.
                     if (value is int || value is long)
                    {
                        this._value = value.ToString();
                        return;
                    }

                    if (value is string stringValue)
                    {
                        this._value = stringValue.Replace("'", string.Empty).Trim();
                        return;
                    }
                    if (long.TryParse(value.ToString(), out var pureInt))
                    {
                        this._value = pureInt.ToString();
                        return;
                    }

                    var textDouble = value.ToString().Replace(",", ".");
                    // Only a decimal point is allowed, so a double 2.0 already became "2" above
                    // and 2.5 gives "2.50"; a negative double fails this parse and the next check
                    // formats it, so -1.5 gives "-1.50". The format uses the current culture's
                    // separator.
                    if (double.TryParse(textDouble, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var exactDouble))
                    {
                        this._value = string.Format("{0:0.00}", exactDouble);
                        return;
                    }

                    if (value is double)
                    {
                        this._value = string.Format("{0:0.00}", value);
                        return;
                    }

                    this._value = value.ToString();
                    return;
                case ValueType.Date:
                    // Text is parsed with the current culture, and only the date part is kept, so
                    // any time of day is dropped.
                    if (value is DateTime date || DateTime.TryParse(value.ToString(), out date))
                    {
                        this._value = date.Date;
                        return;
                    }
                    break;
                case ValueType.DateTime:
                    if (value is DateTime dateTime || DateTime.TryParse(value.ToString(), out dateTime))
                    {
                        this._value = dateTime;
                        return;
                    }
                    break;
                case ValueType.ListOfValues:
                    // ListOfValues never fails on non-null input; it simply stores the text.
                    this._value = value.ToString();
                    return;
                case ValueType.Relation:
                    // Relation ids parse as long with the default integer style, so "42" gives 42
                    // but "42.0" fails.
                    if(long.TryParse(value.ToString(), out var id))
                    {
                        this._value = id;
                        return;
                    }
                    break;
                case ValueType.RelationMultiple:
                    // A List<string> is copied; a string is split on commas with empty parts
                    // dropped, so "1,,2" gives ["1","2"]; input of any other type stores null.
                    this._value = value is List<string> relations ? relations.ToList() : (value as string)?.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries)
                             .ToList();
                    return;
            }

            // Reached when a branch breaks out because its type check or parse failed.
            throw new ArgumentException($"Type  \"{typeof(T)}\" does not match this object value type");
        }

        public string ValueAsString()
        {
            // Works for every type; DateTime text follows the current culture, and a
            // RelationMultiple list yields the list type's name, not its items.
            return _value == null ? null : _value.ToString();
        }

        public int? ValueAsInt()
        {
            // Null is returned only when CanBeNull is set; any type other than Int throws, even a
            // Long holding a small number.
            if (_value == null && CanBeNull) return null;
            if (this.ValueType == ValueType.Int)
                return (int)_value;
            throw new ArgumentException($"Type of value is {ValueType}");
        }

        public DateTime? ValueAsDateTime()
        {
            if (_value == null && CanBeNull) return null;
            if (this.ValueType == ValueType.DateTime || this.ValueType == ValueType.Date)
                return _value as DateTime?;
            throw new ArgumentException($"Type of value is {ValueType}");
        }

        public DateTime? ValueAsDate()
        {
            if (_value == null && CanBeNull) return null;
            if (this.ValueType == ValueType.Date || this.ValueType == ValueType.DateTime)
                return _value is DateTime dateTime ? dateTime.Date : (DateTime?)null;
            throw new ArgumentException($"Type of value is {ValueType}");
        }

        public long? ValueAsLong()
        {
            if (_value == null && CanBeNull) return null;
            // Long unboxes and Int widens. Any other type falls back to parsing the stored text,
            // so a String "123" or a Double 5.0 (text "5") gives a long, and anything else throws.
            if (this.ValueType == ValueType.Long)
                return (long)_value;
            if (ValueType == ValueType.Int)
                return Convert.ToInt64(_value);

            if (long.TryParse(_value.ToString(), out var longValue))
                return longValue;

            throw new ArgumentException($"Type of value is {ValueType}");
        }

        /// <summary>
        /// Feeds ValueAsMultiplyRelation, which has already ruled out null. Int and Long give a
        /// one-item list, String is split on commas, Relation gives its id as one item, and
        /// RelationMultiple gives a copy of its list.
        /// </summary>
        private List<string> ValueAsListString()
        {
            if (ValueType == ValueType.Int || ValueType == ValueType.Long)
            {
                var result = new List<string>();
                if (_value != null)
                {
                    result = new List<string> { Convert.ToString(_value) };
                }
                return result;
            }

            if (ValueType == ValueType.String)
            {
                var list = (_value as string)?.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries)
                    .ToList();
                return list;
            }
            if (this.ValueType == ValueType.RelationMultiple || ValueType == ValueType.Relation)
            {
                var list =_value as List<string> ?? new List<string> { Convert.ToString(_value) };
                return list.ToList();
            }
            throw new ArgumentException($"Type of value is {ValueType}. Must be string, int, long");
        }

        public double? ValueAsDouble()
        {
            if (_value == null && CanBeNull) return null;
            // Int and Long are widened too, so an Int 3 reads as 3.0; other types throw.
            if (this.ValueType == ValueType.Double || ValueType == ValueType.Int || ValueType == ValueType.Long)
                return Convert.ToDouble(_value);
            throw new ArgumentException($"Type of value is {ValueType}");
        }

        public bool? ValueAsBool()
        {
            if (_value == null && CanBeNull) return null;
            if (this.ValueType == ValueType.Boolean)
                return (bool)_value;
            throw new ArgumentException($"Type of value is {ValueType}");
        }

        public string ValueAsListOfValues()
        {
            // Unlike the other accessors this never throws on type: it returns the stored object's
            // text for any ValueType, or null.
            if (_value == null && CanBeNull) return null;
            return _value == null ? null : _value.ToString();
        }

        /// <summary>
        /// Returns null for a null value whatever CanBeNull says, then defers to ValueAsLong, so
        /// any stored value whose text parses as a long counts.
        /// </summary>
        public long? ValueAsRelation()
        {
            if (_value == null)
                return null;

            return ValueAsLong();
        }

        /// <summary>
        /// Example: a String "1,2" gives ["1","2"], and a Relation 7 gives ["7"].
        /// </summary>
        public List<string> ValueAsMultiplyRelation()
        {
            if (this._value == null)
                return null;

            return ValueAsListString();
        }

        /// <summary>
        /// Rebuilds through the private constructor, so the stored value runs through SetValue
        /// again and a relation list is copied, while IsDefault, IsCustomForSync and
        /// NameIsNonUnique come back false.
        /// </summary>
        public object Clone()
        {
            return new Value(this.Name, this._value, this.KnownId, this.ValueType, this.CanBeNull, this.Precision);
        }

        /// <summary>
        /// Keeps name, known id, type, nullability and precision but converts a new input; bad
        /// input throws as in SetValue.
        /// </summary>
        public IValue Clone<T>(T value)
        {
            return new Value(this.Name, value, this.KnownId, this.ValueType, this.CanBeNull, this.Precision);
        }

        public override bool Equals(object obj)
        {
            // Checks run in order: type compatibility, shared nulls, blank strings, one-sided
            // nulls, then a comparison chosen by this instance's type.
            var anotherValue = (obj as IValue);
            if (anotherValue == null)
                return false;

            // A type difference is tolerated only when this is a String whose text parses as a
            // DateTime and the other is Date or DateTime. The check is one-sided, so a Date
            // compared with such a String is unequal.
            if (!anotherValue.ValueType.Equals(this.ValueType) && !this.CanParse(anotherValue.ValueType))
                return false;

            if (this._value == null && anotherValue.GetOriginValue() == null)
                return true;

            // For two String values, null, empty and whitespace-only text all count as equal.
            if (this.ValueType == ValueType.String && string.IsNullOrWhiteSpace(this._value as string) && string.IsNullOrWhiteSpace(anotherValue.GetOriginValue() as string))
                return true;

            if (this._value == null && anotherValue.GetOriginValue() != null)
                return false;

            if (this._value != null && anotherValue.GetOriginValue() == null)
                return false;

            switch (this.ValueType)
            {
                case ValueType.Invalid:
                    throw new ArgumentException("ValueType is invalid");
                case ValueType.Int:
                    // Types match by this point except in the String case, so these accessor calls
                    // do not throw on a type mismatch.
                    return anotherValue.ValueAsInt().Equals(this.ValueAsInt());
                case ValueType.Long:
                    return anotherValue.ValueAsLong().Equals(this.ValueAsLong());
                case ValueType.String:
                    return this.EqualsStringToTargetType(anotherValue);
                case ValueType.Date:
                    return anotherValue.ValueAsDate().Equals(this.ValueAsDate());
                case ValueType.DateTime:
                    return anotherValue.ValueAsDateTime().Equals(this.ValueAsDateTime());
                case ValueType.Double:
                    return this.EqualsDouble(anotherValue);
                case ValueType.Boolean:
                    return anotherValue.ValueAsBool().Equals(this.ValueAsBool());
                case ValueType.ListOfValues:
                    return this.EqualsListOfValues(anotherValue);
                case ValueType.Relation:
                    return anotherValue.ValueAsRelation().Equals(ValueAsRelation());
                case ValueType.RelationMultiple:
                    var otherRelations = anotherValue.ValueAsMultiplyRelation();
                    var relations = ValueAsMultiplyRelation();
                    // Order matters: ["1","2"] and ["2","1"] are unequal.
                    return otherRelations == null || relations == null ? otherRelations == relations : otherRelations.SequenceEqual(relations);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        

        /// <summary>
        /// True only for a String whose text DateTime.TryParse accepts under the current culture,
        /// and only toward Date or DateTime; Equals uses it to allow those type pairs.
        /// </summary>
        public bool CanParse(ValueType valueType)
        {
            if (this.ValueType != ValueType.String)
                return false;

            switch (valueType)
            {
                case ValueType.DateTime:
                case ValueType.Date:
                    return DateTime.TryParse(this.ValueAsString(), out var _);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The raw stored object, which Equals uses to test for null on either side without type
        /// checks.
        /// </summary>
        public object GetOriginValue()
        {
            return this._value;
        }

        public override string ToString()
        {
            // Joins known id and value text with a semicolon, so known id "k1" and value 5 give
            // "k1;5".
            return this.KnownId + ";" + this.ValueAsString();
        }

        private bool EqualsStringToTargetType(IValue anotherValue)
        {
            switch (anotherValue.ValueType)
            {
                case ValueType.String:
                    // Plain String comparison is ordinal and case-sensitive, so "ab" and "AB"
                    // differ.
                    return anotherValue.ValueAsString().Equals(this.ValueAsString()) || String.IsNullOrWhiteSpace(anotherValue.ValueAsString()) && string.IsNullOrWhiteSpace(this.ValueAsString());
                case ValueType.Date:
                    // Date compares only the parsed date parts, while DateTime needs the exact
                    // moment; text that does not parse is unequal.
                    return DateTime.TryParse(this.ValueAsString(), out var date1) && date1.Date.Equals(anotherValue.ValueAsDate()?.Date);
                case ValueType.DateTime:
                    return DateTime.TryParse(this.ValueAsString(), out var date2) && date2.Equals(anotherValue.ValueAsDateTime());
                default:
                    return false;
            }
        }


        private bool EqualsListOfValues(IValue anotherValue)
        {
            // Compares the stored text of both sides; neither is null here because Equals has
            // already returned on null.
            return anotherValue.ValueAsListOfValues().Equals(this.ValueAsListOfValues());
        }

        private bool EqualsDouble(IValue anotherValue)
        {
            // Both sides are rounded to Precision with Math.Round's default round-half-to-even,
            // which accepts 0 to 15 digits. They then may differ by at most 10^-(Precision+3).
            // With Precision 2, 1.234 and 1.2349 both become 1.23 and match, while 1.234 and 1.236
            // give 1.23 and 1.24 and do not. With the default 0, 2.5 rounds to 2 and equals 1.9.
            var currentValue = Math.Round(this.ValueAsDouble().Value, Precision);
            var value = Math.Round(anotherValue.ValueAsDouble().Value, Precision);
            var difference = Math.Abs(currentValue - value);
            var epsilon = 1d / Math.Pow(10, Precision+3);
            if(difference > epsilon)
                return false;
            return true;
        }
    }
}
