/*
 * Gets, as text, the name of the member a lambda accesses by reading its expression tree; all
 * three public overloads pass the lambda body to one private helper.
 */
using System;
using System.Linq.Expressions;

namespace PM1703ReplayTools.Extensions
{
    public static class TypeExtension
    {

        public static string NameOf<T, TT>(this Expression<Func<T, TT>> accessor)
        {
            return NameOf(accessor.Body);
        }

        public static string NameOf<T>(this Expression<Func<T>> accessor)
        {
            return NameOf(accessor.Body);
        }

        /// <summary>
        /// obj is never read; it only lets the compiler infer T.
        /// </summary>
        public static string NameOf<T, TT>(this T obj, Expression<Func<T, TT>> propertyAccessor)
        {
            return NameOf(propertyAccessor.Body);
        }

        /// <summary>
        /// Returns the member name only for a member access, so () =&gt; s.Units gives "Units". A
        /// method call, or a Convert node from boxing a value-type property into object, gives
        /// null.
        /// </summary>
        private static string NameOf(Expression expression)
        {
            if (expression.NodeType == ExpressionType.MemberAccess)
            {
                var memExp = (expression as MemberExpression);
                if (memExp != null)
                    return memExp.Member.Name;
            }
            return null;
        }
    }
}
