/*
 * Turns an int-backed enum into a list of toggleable items, one for each single-bit member, each
 * with a display name and a description. The generic class reflects over the enum once per TEnum
 * in its static constructor. Every item reads and writes bits of the single Value held by the
 * model that created it, through the abstract IsSet and Set methods. FromEnum is the entry point
 * and checks the enum's underlying type.
 */
using Comet.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Comet.Helpers
{
    public abstract class FlagsModel
    {
        public class Item
        {
            private readonly FlagsModel parent;
            internal Item(int value, string name, string description, FlagsModel parent)
            {
                this.parent = parent;

                this.Name = name;
                this.Description = description;
                this.Value = value;
            }

            public string Name { get; }
            public string Description { get; }
            public int Value { get; }
            public bool IsSet { get => this.parent.IsSet(this.Value); set => this.parent.Set(this.Value, value); }
        }

        protected abstract bool IsSet(int value);
        protected abstract void Set(int value, bool setValue);

        public static FlagsModel<TEnum> FromEnum<TEnum>(TEnum value) where TEnum : struct, System.Enum
        {
            // Only Int32 passes this check. The later (int)(object) unboxing casts need exactly
            // int and would throw for other underlying types.
            if (!Enum.GetUnderlyingType(typeof(TEnum)).IsAssignableFrom(typeof(int)))
                throw new ArgumentException("TEnum must have an underlying type of Int32.");

            return new FlagsModel<TEnum>(value);
        }
    }

    public class FlagsModel<TEnum> : FlagsModel where TEnum : struct, System.Enum
    {
        private static readonly List<(int, string, string)> EnumInfo;

        static FlagsModel()
        {
            EnumInfo = new List<(int, string, string)>();

            Type type = typeof(TEnum);
            var displayAttributeType = typeof(DisplayAttribute);

            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                var value = (int)(field.GetValue(null) ?? 0);

                // Zero and combined members are skipped: 3 (1|2) is left out, while 4 is kept.
                if (value != 0 && int.IsPow2(value))
                {
                    var displayAttribute = Attribute.GetCustomAttribute(field, displayAttributeType) as DisplayAttribute;

                    // The name falls back to the spaced-out field name when there is no
                    // DisplayAttribute or its Name is null. The description uses the same
                    // fallback.
                    var name = displayAttribute?.Name ?? field.Name.PadWords();
                    var description = displayAttribute?.Description ?? field.Name.PadWords();

                    EnumInfo.Add((value, name, description));
                }
            }
        }
        private FlagsModel()
        {
            // Each item gets this instance as its parent, so toggling an item changes this model's
            // Value.
            this.Items = new ReadOnlyCollection<Item>(EnumInfo.Select(i => new Item(i.Item1, i.Item2, i.Item3, this)).ToList());
        }

        internal FlagsModel(TEnum value)
            : this()
        {
            this.Value = value;
        }

        public IReadOnlyCollection<Item> Items { get; }
        /// <summary>
        /// With Value 5 (binary 101), IsSet(4) gives 5 &amp; 4 = 4, which is true, and IsSet(2)
        /// gives 0, which is false.
        /// </summary>
        protected override bool IsSet(int value) => (((int)(object)this.Value) & value) != 0;
        /// <summary>
        /// Boxing through object lets the generic TEnum be cast to and from int. For example,
        /// Set(2, true) on 5 gives 7, and Set(4, false) on 5 gives 1.
        /// </summary>
        protected override void Set(int value, bool setValue)
        {
            if (setValue)
                this.Value = (TEnum)(object)(((int)(object)this.Value) | value);
            else
                this.Value = (TEnum)(object)(((int)(object)this.Value) & ~value);
        }
        public TEnum Value { get; set; }
    }
}
