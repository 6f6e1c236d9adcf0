/*
 * Tests that setting the order number fills the IED's hardware properties and that setting one of
 * them rewrites its slot. The 15 characters read as type (0 to 5), revision (6), functionality
 * level (7), hardware number (8 to 10, stored as an enum name with a leading underscore),
 * auxiliary voltage (11), sensor support (13) and display support (14). A fresh IED holds
 * REF543KC127AAAA; invalid input posts an error, while X wildcards and unknown letters leave their
 * properties unchanged.
 */
using System;
using System.Linq;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Utility.Logging;
using Xunit;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tests
{
	/// <summary>
	/// PropertyChange keeps the order number and the hardware properties in step, through grid
	/// edits on the IED's dso.
	/// </summary>
	public class OrderNumberTests
	{
		private static string Value(Package package, string name)
		{
			return package.Project.Ied.Dso.GetPropertyValue(name).ToString();
		}

		/// <summary>
		/// A pick from a property's drop-down: the enum value of that name.
		/// </summary>
		private static void Pick(Package package, string name, string value)
		{
			IDataStructureObject dso = package.Project.Ied.Dso;
			// Parses the text as a value of the property's current enum type, as a grid drop-down
			// would set it.
			dso.SetPropertyValue(name, Enum.Parse(dso.GetPropertyValue(name).GetType(), value));
		}

		[Fact]
		public void TypedOrderNumberSetsEveryProperty()
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("OrderNumber", "REF541AB115BAAA");
				// REF541AB115BAAA splits into REF541, revision A, level B, hardware 115 as _115,
				// voltage B, and A for sensor and display.
				Assert.Equal("REF541 A B _115 B A A", string.Join(" ", new[] { "IEDType", "RevisionREF541", "FunctionalityLevel",
					"HardwareNumber", "AuxiliarVoltage", "SensorSupport", "DisplaySupport" }.Select(name => Value(package, name))));
				Assert.Equal("REF541AB115BAAA", Value(package, "OrderNumber"));
			}
		}

		[Theory]
		[InlineData("IEDType", "REF541", "REF541KC115AAAA")]
		[InlineData("RevisionREF543", "H", "REF543HC127AAAA")]
		[InlineData("FunctionalityLevel", "M", "REF543KM127AAAA")]
		[InlineData("AuxiliarVoltage", "C", "REF543KC127CAAA")]
		[InlineData("SensorSupport", "B", "REF543KC127AABA")]
		[InlineData("DisplaySupport", "B", "REF543KC127AAAB")]
		public void EachPropertyWritesItsSlot(string name, string value, string orderNumber)
		{
			using (Package package = new Package())
			{
				Pick(package, name, value);
				// From REF543KC127AAAA only the picked slot changes, e.g. voltage C turns position
				// 11 into C; picking type REF541 also brings hardware number 115.
				Assert.Equal(orderNumber, Value(package, "OrderNumber"));
			}
		}

		[Theory]
		[InlineData("_129", "REF543R", "REF543KC129AAAA")]
		[InlineData("_118", "REF541R", "REF541KC118AAAA")]
		public void HardwareNumberForcesTheType(string hardwareNumber, string type, string orderNumber)
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("OrderNumber", "REF541KC115AAAA");
				Pick(package, "HardwareNumber", hardwareNumber);
				// The hardware number forces the type: _129 gives REF543R and _118 gives REF541R,
				// and the order number carries the new number.
				Assert.Equal(type, Value(package, "IEDType"));
				Assert.Equal(orderNumber, Value(package, "OrderNumber"));
			}
		}

		[Fact]
		public void TypedTypeIsParsedWithoutRegardToCase()
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("IEDType", "ref545");
				Assert.Equal("REF545", Value(package, "IEDType"));
				// Lower-case ref545 is accepted as REF545, which also brings hardware number 133
				// into the order number.
				Assert.Equal("_133", Value(package, "HardwareNumber"));
				Assert.Equal("REF545KC133AAAA", Value(package, "OrderNumber"));
			}
		}

		[Fact]
		public void UnknownTypedTypeIsReportedAndReverted()
		{
			using (Package package = new Package())
			{
				Pick(package, "IEDType", "REF541");
				package.Project.Ied.Dso.SetPropertyValue("IEDType", "REF999");
				Assert.Contains("Error: REF999 is not a valid value for IED type", PCMToolMessage.Posted);
				// After the error the type is REF543 with its order number, not the REF541 picked
				// before.
				Assert.Equal("REF543", Value(package, "IEDType"));
				Assert.Equal("REF543KC127AAAA", Value(package, "OrderNumber"));
			}
		}

		[Fact]
		public void TooLongOrderNumberIsReportedAndKept()
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("OrderNumber", "REF541AB115BAAAA");
				Assert.Contains("Error: The order number is longer than 15 characters.", PCMToolMessage.Posted);
				// A 16-character order number is refused and the IED holds the default REF543
				// values.
				Assert.Equal("REF543KC127AAAA", Value(package, "OrderNumber"));
				Assert.Equal("REF543", Value(package, "IEDType"));
			}
		}

		[Fact]
		public void WildcardsLeaveTheirPropertiesAlone()
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("OrderNumber", "REF543KXXXXBAXX");
				// X positions change nothing, while voltage B at position 11 is still applied and
				// the typed number is kept.
				Assert.Equal("_127", Value(package, "HardwareNumber"));
				Assert.Equal("C", Value(package, "FunctionalityLevel"));
				Assert.Equal("B", Value(package, "AuxiliarVoltage"));
				Assert.Equal("REF543KXXXXBAXX", Value(package, "OrderNumber"));
			}
		}

		[Theory]
		[InlineData("REF543KC12", "AuxiliarVoltage")]
		[InlineData("REF543KC127DAAA", "AuxiliarVoltage")]
		[InlineData("REF543KC127AAbA", "SensorSupport")]
		[InlineData("REF543KC127AAAC", "DisplaySupport")]
		public void MissingOrUnknownLetterLeavesItsPropertyAlone(string orderNumber, string name)
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("OrderNumber", orderNumber);
				// REF543KC12 ends before the voltage slot, D is no voltage letter, lower-case b is
				// not taken for sensor support and C is no display letter, so each property stays
				// A.
				Assert.Equal("A", Value(package, name));
			}
		}

		[Fact]
		public void RevisionOutsideTheTypeKeepsTheCurrentOne()
		{
			using (Package package = new Package())
			{
				package.Project.Ied.Dso.SetPropertyValue("OrderNumber", "REF543AC127AAAA");
				// Revision A is not one of REF543's, so K stays.
				Assert.Equal("K", Value(package, "RevisionREF543"));
			}
		}
	}
}
