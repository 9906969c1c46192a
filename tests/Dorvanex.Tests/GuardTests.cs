/*
 * Most guards are named for the condition they refuse: IsTrue throws on true, LessThan throws when
 * the value is below the bound, and the boundary value itself passes. MatchesPattern and
 * DoesNotMatchPattern are the exception, named for what they require. The tests also fix which
 * exception type each guard throws and that ParamName carries the name passed in. They also cover
 * the Exceptions factory methods, which build exceptions from a name, message or file path.
 */
using System;
using Autodesk.Dorvanex;
using Xunit;

namespace Dorvanex.Tests
{
    public class GuardTests
    {
        [Fact]
        public void PatternGuards_RefuseNullAndTheirFailingMatch()
        {
            // Both calls pass: "order-42" fits the pattern, and it holds no whitespace.
            Guard.MatchesPattern("order-42", @"^order-\d+$", "id");
            Guard.DoesNotMatchPattern("order-42", @"\s", "id");

            // MatchesPattern throws ArgumentException when "order" has no digit;
            // DoesNotMatchPattern throws when "a b" does contain whitespace.
            Assert.Equal("id", Assert.Throws<ArgumentException>(() => Guard.MatchesPattern("order", @"\d", "id")).ParamName);
            Assert.Equal("id", Assert.Throws<ArgumentException>(() => Guard.DoesNotMatchPattern("a b", @"\s", "id")).ParamName);
            // A null value and a null pattern both throw ArgumentNullException, but ParamName
            // differs: the caller's name for the value, and "pattern" for the pattern.
            Assert.Equal("id", Assert.Throws<ArgumentNullException>(() => Guard.MatchesPattern(null, ".", "id")).ParamName);
            Assert.Equal("pattern", Assert.Throws<ArgumentNullException>(() => Guard.DoesNotMatchPattern("a", null, "id")).ParamName);
        }

        [Fact]
        public void EmptinessGuards_RefuseNullEmptyAndNullElements()
        {
            // Each call passes: a non-empty Guid, a list without nulls, a boxed 0 that is not
            // null, and a string with content.
            Guard.IsEmpty(Guid.NewGuid(), "id");
            Guard.AnyNullElements(new[] { "a" }, "list");
            Guard.IsNull(0, "value");
            Guard.IsNullOrWhiteSpace("a", "name");

            Assert.Throws<ArgumentException>(() => Guard.IsEmpty(Guid.Empty, "id"));
            // IsEmpty also takes collections: null throws ArgumentNullException, and an empty
            // array throws ArgumentException.
            Assert.Throws<ArgumentNullException>(() => Guard.IsEmpty(null, "list"));
            Assert.Throws<ArgumentException>(() => Guard.IsEmpty(new string[0], "list"));
            // AnyNullElements refuses an empty array as well as one holding a null.
            Assert.Throws<ArgumentException>(() => Guard.AnyNullElements(new string[0], "list"));
            Assert.Throws<ArgumentException>(() => Guard.AnyNullElements(new[] { "a", null }, "list"));
            Assert.Throws<ArgumentNullException>(() => Guard.IsNullOrWhiteSpace(null, "name"));
            Assert.Throws<ArgumentException>(() => Guard.IsNullOrWhiteSpace(" ", "name"));
        }

        [Fact]
        public void BooleanGuards_RefuseTheValueTheyAreNamedFor()
        {
            // IsFalse passes on true and IsTrue on false; each throws on the value in its name.
            Guard.IsFalse(true, "flag");
            Guard.IsTrue(false, "flag");

            Assert.Throws<ArgumentException>(() => Guard.IsFalse(false, "flag"));
            Assert.Throws<ArgumentException>(() => Guard.IsTrue(true, "flag"));
        }

        [Fact]
        public void NumericGuards_PassAtTheBoundaryAndFailPastIt()
        {
            // Equality passes both bound guards: LessThan(1, 1) and GreaterThan(1, 1) are
            // accepted, while 0.9 and 1.1 throw.
            Guard.LessThan(1, 1, "n");
            Guard.GreaterThan(1, 1, "n");
            Guard.IsZero(-1, "n");
            Guard.IsZero(1L, "n");
            // Each sign guard accepts the value just outside the range it refuses: PositiveValue
            // takes 0, NegativeValue takes 0, NonNegativeValue takes -1 and NonPositiveValue takes
            // 1, for both the int and the long overloads.
            Guard.PositiveValue(0, "n");
            Guard.PositiveValue(0L, "n");
            Guard.NegativeValue(0, "n");
            Guard.NegativeValue(0L, "n");
            Guard.NonNegativeValue(-1, "n");
            Guard.NonNegativeValue(-1L, "n");
            Guard.NonPositiveValue(1, "n");
            Guard.NonPositiveValue(1L, "n");

            // Every numeric failure throws ArgumentOutOfRangeException rather than a plain
            // ArgumentException.
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.LessThan(0.9, 1, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.GreaterThan(1.1, 1, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.IsZero(0, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.IsZero(0L, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.PositiveValue(1, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.PositiveValue(1L, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.NegativeValue(-1, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.NegativeValue(-1L, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.NonNegativeValue(0, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.NonNegativeValue(0L, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.NonPositiveValue(0, "n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Guard.NonPositiveValue(0L, "n"));
        }

        [Fact]
        public void UndefinedEnum_RefusesValuesOutsideTheEnum()
        {
            // The enum type is passed apart from the value; DayOfWeek defines 0 to 6, so 9 is
            // refused.
            Guard.UndefinedEnum(typeof(DayOfWeek), DayOfWeek.Monday, "day");

            Assert.Throws<ArgumentException>(() => Guard.UndefinedEnum(typeof(DayOfWeek), (DayOfWeek)9, "day"));
        }

        [Fact]
        public void Exceptions_CarryTheNameOrFileTheyAreGiven()
        {
            // The factory methods return the exception rather than throwing it; InvalidOperation
            // keeps its text as Message, and FileNotFound keeps the path as FileName.
            Assert.Equal("id", Assert.IsType<ArgumentException>(Exceptions.Argument("id")).ParamName);
            Assert.Equal("id", Assert.IsType<ArgumentNullException>(Exceptions.ArgumentNull("id")).ParamName);
            Assert.Equal("id", Assert.IsType<ArgumentOutOfRangeException>(Exceptions.ArgumentOutOfRange("id")).ParamName);
            Assert.Equal("closed", Assert.IsType<InvalidOperationException>(Exceptions.InvalidOperation("closed")).Message);
            Assert.Equal("/tmp/missing.txt", Assert.IsType<System.IO.FileNotFoundException>(Exceptions.FileNotFound("/tmp/missing.txt")).FileName);
        }
    }
}
