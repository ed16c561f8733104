namespace ZenreVex.Model
{
    public partial class Templatable<T>
    {
        /// <summary>A value taken from the template of the given id.</summary>
        public Templatable(int templateId) => TemplateId = templateId;
    }
}
