using System;

// ReSharper disable once CheckNamespace
namespace Prinebex.Annotations
{
    public enum AssertionConditionType
    {
        /// <summary>Indicates that the marked parameter should be evaluated to true.</summary>
        IS_TRUE = 0,

        /// <summary>Indicates that the marked parameter should be evaluated to false.</summary>
        IS_FALSE = 1,

        /// <summary>Indicates that the marked parameter should be evaluated to null value.</summary>
        IS_NULL = 2,

        /// <summary>Indicates that the marked parameter should be evaluated to not null value.</summary>
        IS_NOT_NULL = 3
    }

    /// <summary>Defines the access type to the member.</summary>
    [Flags]
    // ReSharper disable once InconsistentNaming
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// UpdatedContent includes the ModifyExistingContent bit, so its value is 6.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines the first three flags, giving 7.
        /// InstantiatedNoFixedConstructorSignature is not part of it.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>Specify what is considered to be used implicitly.</summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default equals Itself, value 1.
        /// </summary>
        Default = Itself,
        Itself = 1,

        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,

        /// <summary>Entity marked with attribute and all its members considered used.</summary>
        WithMembers = Itself | Members

    }

    /// <summary>
    /// Marks the method that raises PropertyChanged for the property named by its argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
