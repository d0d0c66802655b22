/*
 * Pulls the PropertyInfo out of a lambda such as x => x.Name. It throws ArgumentNullException for
 * a null expression and ArgumentException when the body is not a plain member access to a
 * property.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Prinebex.Features.Helpers
{
    public static class PropertyExtensions
    {
        public static PropertyInfo GetPropertyInfo<TSource, TValue>(this Expression<Func<TSource, TValue>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            // If TValue is given as object for a value-type property, the body is a Convert node
            // rather than a member access, and it is rejected here.
            var memberExpression = property.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("Expression is not a property", "property");
            }

            // A field access also passes the check above, but its member is a FieldInfo, so this
            // cast rejects it.
            var propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo == null)
            {
                throw new ArgumentException("Expression is not a property", "property");
            }

            return propertyInfo;
        }
    }
}
