using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// Contains methods that throw specific exceptions when the values they validate fail.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Fails if the nullable, provided string <paramref name="value"/> matches the regex <paramref name="pattern"/>.
        /// </summary>
        /// <param name="value">The value to match against.</param>
        /// <param name="pattern">The regex to use for matching.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the value is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the value matches the pattern.</exception>
        public static void DoesNotMatchPattern(string value, string pattern, string argumentName)
        {
            // Null value and null pattern are rejected before matching, since Regex.IsMatch throws
            // on either.
            IsNull(value, argumentName);
            IsNull(pattern, "pattern");
            // An unanchored pattern matches any substring; anchor it with ^ and $ to test the
            // whole value.
            if (Regex.IsMatch(value, pattern))
                throw new ArgumentException(string.Format("The string {0} matches the pattern {1}", value, pattern), argumentName);
        }

        /// <summary>
        /// Fails if the nullable, provided string <paramref name="value"/> does not match the regex <paramref name="pattern"/>.
        /// </summary>
        /// <param name="value">The value to match against.</param>
        /// <param name="pattern">The regex to use for matching.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the value is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the value does not match the pattern.</exception>
        public static void MatchesPattern(string value, string pattern, string argumentName)
        {
            IsNull(value, argumentName);
            IsNull(pattern, "pattern");
            // Same substring semantics as DoesNotMatchPattern: "a" passes the pattern "a" inside
            // "cat".
            if (!Regex.IsMatch(value, pattern))
                throw new ArgumentException(string.Format("The string {0} does not match the pattern {1}", value, pattern), argumentName);
        }

        /// <summary>
        /// Fails when a provided value is a guid of all 0s.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentException">Thrown when the value is empty.</exception>
        public static void IsEmpty(Guid value, string argumentName)
        {
            // Only Guid.Empty fails; any other Guid passes.
            if (value.Equals(Guid.Empty))
                throw new ArgumentException("Value may not be empty", argumentName);
        }


        /// <summary>
        /// Fails when a provided collection has 0 elements or is null.
        /// </summary>
        /// <param name="value">The collection to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the collection is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the collection is empty.</exception>
        public static void IsEmpty(ICollection value, string argumentName)
        {
            // A null collection throws ArgumentNullException here, so the null test below never
            // fires.
            IsNull(value, argumentName);
            if (value == null || value.Count == 0)
                throw new ArgumentException("Value may not be empty", argumentName);
        }

        /// <summary>
        /// Fails when a provided collection has null elements.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the value is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the collection is empty.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the collection has null elements.</exception>
        public static void AnyNullElements(ICollection value, string argumentName)
        {
            // An empty or null collection fails before elements are scanned, so an empty
            // collection never counts as having no null elements.
            IsEmpty(value, argumentName);
            // Cast to object so any non-generic collection can be scanned; it stops at the first
            // null.
            if(value.Cast<object>().Any(item => item == null))
                throw new ArgumentException("Value cannot contain any null elements", argumentName);
        }

        /// <summary>
        /// Fails when a provided value is less than another value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="floor">The value to compare against.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the <paramref name="value"/> is less than the <paramref name="floor"/>.</exception>
        public static void LessThan(double value, double floor, string argumentName)
        {
            // Equal to the floor passes; NaN compares false and so also passes.
            if (value < floor)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be less than: " + floor);
        }

        /// <summary>
        /// Fails when a provided value is greater than another value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="ceiling">The value to compare against.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the <paramref name="value"/> is greater than the <paramref name="ceiling"/>.</exception>
        public static void GreaterThan(double value, double ceiling, string argumentName)
        {
            // Equal to the ceiling passes; NaN compares false and so also passes.
            if (value > ceiling)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be greater than: " + ceiling);
        }

        /// <summary>
        /// Fails when a provided value is false.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentException">Thrown when the bool is false.</exception>
        public static void IsFalse(bool value, string argumentName)
        {
            // Named for the failing case: the guard throws when the value is false, so callers
            // pass the condition that must hold.
            if (!value)
                throw new ArgumentException("Value may not be false.", argumentName);
        }

        /// <summary>
        /// Fails when a provided object is null.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the <paramref name="value"/> is null.</exception>
        public static void IsNull(object value, string argumentName)
        {
            // Throws for a null reference or a null Nullable; a boxed default value type such as 0
            // passes.
            if (value == null)
                throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Fails when a provided string is whitespace.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the string is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the string is whitespace.</exception>
        public static void IsNullOrWhiteSpace(string value, string argumentName)
        {
            IsNull(value, argumentName);
            // Null is already caught above, so this fails only for "" or whitespace and always
            // throws ArgumentException.
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("Value may not be null or whitespace.", argumentName);
        }

        /// <summary>
        /// Fails when a provided value is true.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentException">Thrown when the bool is true.</exception>
        public static void IsTrue(bool value, string argumentName)
        {
            // Named for the failing case: the guard throws when the value is true.
            if (value)
                throw new ArgumentException("Value may not be true.", argumentName);
        }

        /// <summary>
        /// Fails when a provided int is 0.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is 0.</exception>
        public static void IsZero(int value, string argumentName)
        {
            // Negative and positive values both pass.
            if (value == 0)
                throw new ArgumentOutOfRangeException(argumentName, "Value may not be zero.");
        }

        /// <summary>
        /// Fails when a provided long is 0.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is 0.</exception>
        public static void IsZero(long value, string argumentName)
        {
            if (value == 0)
                throw new ArgumentOutOfRangeException(argumentName, "Value may not be zero.");
        }

        /// <summary>
        /// Fails when a provided int is positive.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is positive.</exception>
        public static void PositiveValue(int value, string argumentName)
        {
            // Zero passes; only values of 1 or more fail.
            if (value > 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be positive.");
        }

        /// <summary>
        /// Fails when a provided long is positive.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is positive.</exception>
        public static void PositiveValue(long value, string argumentName)
        {
            if (value > 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be positive.");
        }

        /// <summary>
        /// Fails when a provided int is negative.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is negative.</exception>
        public static void NegativeValue(int value, string argumentName)
        {
            // Zero passes; only values below 0 fail.
            if (value < 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be negative.");
        }

        /// <summary>
        /// Fails when a provided long is negative.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is negative.</exception>
        public static void NegativeValue(long value, string argumentName)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be negative.");
        }

        /// <summary>
        /// Fails when a provided int is non-negative (zero or positive).
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is 0 or positive.</exception>
        public static void NonNegativeValue(int value, string argumentName)
        {
            // Zero fails, so only strictly negative values pass.
            if (value >= 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be non-negative.");
        }

        /// <summary>
        /// Fails when a provided long is non-negative (zero or positive).
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is 0 or positive.</exception>
        public static void NonNegativeValue(long value, string argumentName)
        {
            if (value >= 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be non-negative.");
        }

        /// <summary>
        /// Fails when a provided int is non-positive (zero or negative).
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is 0 or negative.</exception>
        public static void NonPositiveValue(int value, string argumentName)
        {
            // Zero fails, so only strictly positive values pass, as for a count or size.
            if (value <= 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be non-positive.");
        }

        /// <summary>
        /// Fails when a provided long is non-positive (zero or negative).
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the value is 0 or negative.</exception>
        public static void NonPositiveValue(long value, string argumentName)
        {
            if (value <= 0)
                throw new ArgumentOutOfRangeException(argumentName, value, "Value may not be non-positive.");
        }

        /// <summary>
        /// Fails when a provided enum value of <paramref name="enumType"/> is undefined.
        /// </summary>
        /// <param name="enumType">The type of enum to validate with.</param>
        /// <param name="value">The value to validate with.</param>
        /// <param name="argumentName">The name of the arguemnt being validated.</param>
        /// <exception cref="System.ArgumentException">Thrown when the enum value is undefined for the provided type.</exception>
        public static void UndefinedEnum(Type enumType, object value, string argumentName)
        {
            // Enum.IsDefined throws when enumType is not an enum or value is of another type; flag
            // combinations not declared as members fail.
            if (!Enum.IsDefined(enumType, value))
                throw new ArgumentException(string.Format("Undefined enum value {0} for {1}", value, enumType), argumentName);
        }
    }
}
