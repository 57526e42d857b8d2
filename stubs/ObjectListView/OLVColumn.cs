// Replacement for ObjectListView's OLVColumn (namespace BrightIdeasSoftware), written from the
// calls that QuotaClientUI and InterviewMocker make; NuGet serves no ObjectListView.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate void AspectPutterDelegate(object rowObject, object newValue);
    public delegate string AspectToStringConverterDelegate(object value);

    /// <summary>
    /// A column whose cells show an aspect of the row's model, read by name (a dotted path over
    /// fields and properties) or through AspectGetter.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        public OLVColumn()
        {
        }

        public OLVColumn(string title, string aspectName)
        {
            Text = title;
            AspectName = aspectName;
        }

        public string AspectName { get; set; }
        public AspectGetterDelegate AspectGetter { get; set; }
        public AspectPutterDelegate AspectPutter { get; set; }
        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }
        public bool IsEditable { get; set; } = true;
        private int _minimumWidth = -1;
        private int _maximumWidth = -1;

        public int MinimumWidth
        {
            get => _minimumWidth;
            set
            {
                _minimumWidth = value;
                ClampWidth();
            }
        }

        public int MaximumWidth
        {
            get => _maximumWidth;
            set
            {
                _maximumWidth = value;
                ClampWidth();
            }
        }

        internal void ClampWidth()
        {
            if (_minimumWidth >= 0 && Width < _minimumWidth)
                Width = _minimumWidth;
            if (_maximumWidth >= 0 && Width > _maximumWidth)
                Width = _maximumWidth;
        }

        public object GetValue(object rowObject)
        {
            if (AspectGetter != null)
                return AspectGetter(rowObject);
            return Aspect.Get(rowObject, AspectName);
        }

        public string GetStringValue(object rowObject)
        {
            var value = GetValue(rowObject);
            if (AspectToStringConverter != null)
                return AspectToStringConverter(value);
            return value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The type a typed value must be converted to before it is put: the aspect member's type,
        /// without Nullable, or the current value's type.
        /// </summary>
        public Type GetValueType(object rowObject)
        {
            var type = Aspect.MemberType(rowObject, AspectName) ?? GetValue(rowObject)?.GetType() ?? typeof(string);
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        public void PutValue(object rowObject, object newValue)
        {
            if (AspectPutter != null)
                AspectPutter(rowObject, newValue);
            else
                Aspect.Set(rowObject, AspectName, newValue);
        }
    }

    /// <summary>
    /// Reads and writes a dotted path of public fields and properties, such as "Cell.Changed".
    /// </summary>
    internal static class Aspect
    {
        private static MemberInfo Member(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            return (MemberInfo)type.GetProperty(name, flags) ?? type.GetField(name, flags);
        }

        private static object Read(object target, MemberInfo member) =>
            member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target);

        public static object Get(object target, string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            foreach (var name in path.Split('.'))
            {
                var member = target == null ? null : Member(target.GetType(), name);
                if (member == null)
                    return null;
                target = Read(target, member);
            }
            return target;
        }

        /// <summary>
        /// The object that holds the path's last member, and that member; nulls when not found.
        /// </summary>
        private static (object Owner, MemberInfo Member) Resolve(object target, string path)
        {
            if (string.IsNullOrEmpty(path))
                return (null, null);
            var names = path.Split('.');
            var owner = names.Length == 1 ? target : Get(target, string.Join(".", names, 0, names.Length - 1));
            return (owner, owner == null ? null : Member(owner.GetType(), names[names.Length - 1]));
        }

        public static Type MemberType(object target, string path)
        {
            var member = Resolve(target, path).Member;
            return member is PropertyInfo p ? p.PropertyType : (member as FieldInfo)?.FieldType;
        }

        public static void Set(object target, string path, object value)
        {
            var (owner, member) = Resolve(target, path);
            if (member is PropertyInfo p && p.CanWrite)
                p.SetValue(owner, value);
            else if (member is FieldInfo f)
                f.SetValue(owner, value);
        }
    }
}
