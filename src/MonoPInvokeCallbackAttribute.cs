/*
 * Attribute whose constructor accepts a Type and discards it; it stores no data.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
