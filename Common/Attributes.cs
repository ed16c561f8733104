using System;

namespace Common
{
    /// <summary>Marks a config class (or one of its fields) for the automatically built settings view;
    /// IsIngored keeps a field out of it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class AutoViewAttribute : Attribute
    {
        public bool IsIngored { get; set; }
    }

    /// <summary>Names the view model type that edits the model class it marks.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewModelAttribute : Attribute
    {
        public ViewModelAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }

    /// <summary>Marks a settings class (a SingleFileObject) that is shown among the program's settings.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : Attribute
    {
    }
}
