using System;

// Can be added to Validation methods to specify that they can be skipped if any of the dependency methods fail.
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class ValidationDependsOnAttribute : Attribute
{
    /// <summary>
    /// Names of methods whose failure lets the marked method be skipped.
    /// </summary>
    public string[] MethodNames  { get; }

    public ValidationDependsOnAttribute(params string[] methodNames)
    {
        MethodNames = methodNames;
    }
}
