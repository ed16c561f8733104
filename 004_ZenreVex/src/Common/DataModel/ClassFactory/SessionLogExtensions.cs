using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Gurock.SmartInspect;
using ZenreVex.Common.SkinEditor;

namespace ZenreVex.Common
{
    public static class SessionLogExtensions
    {
        /// <summary>
        /// Logs the fields and properties of the object that carry the attribute (Initial, Dynamic or Final), one line
        /// each, written by the ILogConverter of their [Converter] when they have one; [LogIgnore] ones are left out.
        /// </summary>
        public static void LogObjectByAttrtibutes(this Session session, string title, object obj, Type attributeType)
        {
            if (obj == null)
            {
                session.LogMessage(title + ": null");
                return;
            }

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var members = obj.GetType().GetFields(flags).Cast<MemberInfo>()
                .Concat(obj.GetType().GetProperties(flags).Where(x => x.GetIndexParameters().Length == 0))
                .Where(x => x.IsDefined(attributeType, true) && !x.IsDefined(typeof(LogIgnoreAttribute), true));

            var text = new StringBuilder();
            foreach (var member in members)
            {
                object value = member is FieldInfo field ? field.GetValue(obj) : ((PropertyInfo)member).GetValue(obj);
                var converterType = member.GetCustomAttribute<ConverterAttribute>(true)?.ConverterType;
                string valueText = converterType != null
                    ? ((ILogConverter)Activator.CreateInstance(converterType)).Convert(value)
                    : value?.ToString() ?? "null";
                text.Append(member.Name).Append(" = ").Append(valueText).Append('\n');
            }

            session.LogObject(title, text.ToString());
        }
    }
}
