/*
 * Holds either a custom value or a reference to a shared template, which is looked up by id in a
 * repository. A TemplateId of 0 means the custom value is used.
 */
using System.Linq;
using Common;
using ZenreVex.Common;
using ProtoBuf;

// ReSharper disable once CheckNamespace
namespace ZenreVex.Model
{
    [ProtoContract]
    public partial class Templatable<T> : IHasIsDefault
    {
        #region Fields

        /// <summary>
        /// Static per closed generic type, so each T fetches its repository once.
        /// </summary>
        private static readonly Repository<Template<T>> _templateRepository = Workflow.Get<Repository<Template<T>>>();

        #endregion

        #region Constructors

        public Templatable()
        {
        }

        public Templatable(T value) => CustomValue = value;

        #endregion

        #region Properties

        [ProtoMember(1)] public T CustomValue { get; set; }

        [ProtoMember(2)] public int TemplateId { get; set; }

        public T Value
        {
            get
            {
                if (TemplateId == 0)
                    return CustomValue;

                Template<T> template = _templateRepository.GetById(TemplateId);
                // If the template is no longer found, the custom value is used instead.
                return template != null ? template.Value : CustomValue;
            }
        }

        #endregion

        #region Methods

        public void SetCustomValue(T value)
        {
            CustomValue = value;
            // Clearing TemplateId makes Value return the new custom value.
            TemplateId = 0;
        }

        public bool IsDefault()
        {
            if (TemplateId != 0)
                return false;

            // A null CustomValue, for a reference T, counts as default.
            if (object.Equals(CustomValue, default(T)))
                return true;

            return CustomValue is IHasIsDefault hasIsDefault && hasIsDefault.IsDefault();
        }

        /// <summary>
        /// Valid when the value is custom, or when the referenced template still exists.
        /// </summary>
        public bool IsValid() => TemplateId == 0 || _templateRepository.Contains(TemplateId);

        #endregion
    }

    [ProtoContract]
    public class Template<T> : MultiEntity
    {
        [ProtoMember(1)] public T Value;

        public Template()
        {
        }

        public Template(T value) => Value = value;
    }
}
