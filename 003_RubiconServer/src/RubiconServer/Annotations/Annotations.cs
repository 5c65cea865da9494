using System;

namespace RubiconServer.Annotations
{
	/// <summary>
	/// Default equals Itself (1), not 0.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = Itself,
		Itself = 1,
		Members = 2,
		WithMembers = Itself | Members
	}

	public enum AssertionConditionType
	{
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3
	}

	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default combines three flags, so testing for Default means all three are set.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8,
	}
	
	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		/// <summary>
		/// UpdatedContent includes the ModifyExistingContent bit. A HasFlag test for
		/// ModifyExistingContent is also true for it.
		/// </summary>
		UpdatedContent = ModifyExistingContent | 4,
	}

	/// <summary>
	/// Marks a method that raises PropertyChanged for the property named by its argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a value that is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
