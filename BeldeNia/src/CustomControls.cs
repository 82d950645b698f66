using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CustomControls
{
    /// <summary>
    /// The rows of a PropertyGrid, in the order they were added. A row keeps its index whatever
    /// its type, so callers read values back by index; HIDE rows and empty placeholders are not
    /// shown. Names and categories are shown as given (leading tabs sort a row first and do not
    /// show), and names may repeat across categories.
    /// </summary>
    public class CustomClass : ICustomTypeDescriptor
    {
        private readonly List<CustomProperty> Properties = new List<CustomProperty>();
        /// <summary>Every row is read-only.</summary>
        public bool ReadOnly;

        public CustomProperty this[int i]
        {
            get { return Properties[i]; }
            set { Properties[i] = value; }
        }

        public int Count => Properties.Count;

        public void Add(CustomProperty p)
        {
            Properties.Add(p);
        }

        /// <summary>Adds count slots holding the placeholder, to be replaced by index.</summary>
        public void AddRange(int count, CustomProperty placeholder)
        {
            for (int i = 0; i < count; i++) Properties.Add(placeholder);
        }

        /// <summary>
        /// Descriptor names are made unique (category, label and, on a clash, the index): grids
        /// look rows up by descriptor name. Callers match rows by DisplayName (the label).
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            HashSet<string> names = new HashSet<string>();
            List<PropertyDescriptor> shown = new List<PropertyDescriptor>();
            for (int i = 0; i < Properties.Count; i++)
            {
                CustomProperty p = Properties[i];
                if (p.Name == null || p.PropertyType == CustomProperty.Type.HIDE) continue;
                string name = p.Category + "/" + p.Name;
                if (!names.Add(name)) name += "#" + i;
                shown.Add(new CustomPropertyDescriptor(p, name, ReadOnly));
            }
            return new PropertyDescriptorCollection(shown.ToArray());
        }

        public PropertyDescriptorCollection GetProperties() => GetProperties(null);
        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        public PropertyDescriptor GetDefaultProperty() => null;
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
        public object GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    /// <summary>One row: its category, name, value (which keeps its CLR type when edited) and editor kind.</summary>
    public class CustomProperty
    {
        /// <summary>
        /// NONE: the value type's own editor (text, enum drop-down). PINT/PDBL: not below 0.
        /// RTIME: a refresh time, 15 to 120 ms. STRLLIST: a drop-down of a StrList's options.
        /// </summary>
        public enum Type { NONE, HIDE, COLOR, INT, PINT, DBL, PDBL, FILE, FOLDER, STRLLIST, CHECK, RTIME, READONLY }

        public string Category;
        public string Name;
        public object PropertyValue;
        public Type PropertyType;

        public CustomProperty() { }

        public CustomProperty(string category, string name, object value, Type type)
        {
            Category = category;
            Name = name;
            PropertyValue = value;
            PropertyType = type;
        }
    }

    /// <summary>A choice among Options; ID is the chosen index.</summary>
    public class StrList
    {
        public int ID { get; set; }
        public List<string> Options { get; set; }

        public StrList(int id, List<string> options)
        {
            ID = id;
            Options = options;
        }

        public override string ToString()
        {
            return ID >= 0 && ID < Options.Count ? Options[ID] : string.Empty;
        }
    }

    internal class CustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly CustomProperty Property;
        private readonly bool ClassReadOnly;

        public CustomPropertyDescriptor(CustomProperty p, string name, bool readOnly) : base(name, null)
        {
            Property = p;
            ClassReadOnly = readOnly;
        }

        public override string Category => Shown(Property.Category);
        public override string DisplayName => Shown(Property.Name);

        /// <summary>Mono's grid draws the leading tabs that order the rows; there a zero-width
        /// space orders the same and does not show.</summary>
        private static string Shown(string s) => s == null || Type.GetType("Mono.Runtime") == null ? s : s.Replace('\t', '\u200B');
        public override Type ComponentType => typeof(CustomClass);
        public override bool IsReadOnly => ClassReadOnly || Property.PropertyType == CustomProperty.Type.READONLY;
        public override Type PropertyType => Property.PropertyValue?.GetType() ?? typeof(string);
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
        public override object GetValue(object component) => Property.PropertyValue;

        public override void SetValue(object component, object value)
        {
            Property.PropertyValue = value;
            OnValueChanged(component, EventArgs.Empty);
        }

        public override TypeConverter Converter
        {
            get
            {
                switch (Property.PropertyType)
                {
                    case CustomProperty.Type.STRLLIST: return new StrListConverter((StrList)Property.PropertyValue);
                    case CustomProperty.Type.PINT: return new LimitedConverter(0, int.MaxValue, PropertyType);
                    case CustomProperty.Type.PDBL: return new LimitedConverter(0, double.MaxValue, PropertyType);
                    case CustomProperty.Type.RTIME: return new LimitedConverter(15, 120, PropertyType);
                    default: return base.Converter;
                }
            }
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (editorBaseType == typeof(UITypeEditor))
            {
                switch (Property.PropertyType)
                {
                    case CustomProperty.Type.FILE: return new FileNameEditor();
                    case CustomProperty.Type.FOLDER: return new FolderNameEditor();
                    case CustomProperty.Type.CHECK: return new CheckEditor();
                }
            }
            return base.GetEditor(editorBaseType);
        }
    }

    /// <summary>Numbers clamped into [Min, Max]; the value keeps the CLR type of the row (int or double).</summary>
    internal class LimitedConverter : TypeConverter
    {
        private readonly double Min, Max;
        private readonly Type ValueType;

        public LimitedConverter(double min, double max, Type valueType)
        {
            Min = min;
            Max = max;
            ValueType = valueType;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            double d = Math.Max(Min, Math.Min(Max, double.Parse((string)value, culture)));
            return ValueType == typeof(int) ? (object)(int)d : d;
        }
    }

    internal class StrListConverter : TypeConverter
    {
        private readonly StrList List;

        public StrListConverter(StrList list)
        {
            List = list;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(List.Options.ToArray());
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        /// <summary>A chosen option gives a StrList with the same options and that option's index.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return new StrList(List.Options.IndexOf((string)value), List.Options);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) ? value?.ToString() : base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Draws a check box in front of a bool value.</summary>
    internal class CheckEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context) => true;

        public override void PaintValue(PaintValueEventArgs e)
        {
            ControlPaint.DrawCheckBox(e.Graphics, e.Bounds, (e.Value as bool? ?? false) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
        }
    }

    public class CustomTreeView : TreeView
    {
        public CustomTreeView()
        {
            DoubleBuffered = true;
        }
    }

    public static class CustomTreeViewExtensions
    {
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string appName, string idList);

        /// <summary>Gives a tree the Explorer look on Windows; elsewhere the tree keeps its look.</summary>
        public static void SetTreeViewTheme(IntPtr treeHandle)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetWindowTheme(treeHandle, "explorer", null);
            }
        }
    }
}
