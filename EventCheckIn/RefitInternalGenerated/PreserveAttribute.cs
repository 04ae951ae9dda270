/*
 * Declares an attribute that can be placed on classes, structs, enums, constructors, methods,
 * properties, fields, events, interfaces and delegates, carrying two flags, AllMembers and
 * Conditional. It has no behaviour of its own; the Xamarin linker matches attributes by the name
 * PreserveAttribute. It is excluded from code coverage.
 */
namespace EventCheckIn.RefitInternalGenerated {

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage (
        global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method |
            global::System.AttributeTargets.Property |
            global::System.AttributeTargets.Field |
            global::System.AttributeTargets.Event |
            global::System.AttributeTargets.Interface |
            global::System.AttributeTargets.Delegate
    )]
    sealed class PreserveAttribute : global::System.Attribute
    {
        //
        // Summary:
        //     Whether to preserve all members.
        public bool AllMembers;
        //
        // Summary:
        //     Whether to preserve the conditional type.
        public bool Conditional;
    }
}
