/*
 * Checks how strings parse into scan positions and print back, and that Encrypt changes its input
 * while Decrypt with the same second argument restores it.
 */
using System;
using Xunit;

namespace GarraTix.Tests
{
    /// <summary>
    /// The position text forms and the password encryption that the settings rely on.
    /// </summary>
    public class StringExtensionsTests
    {
        [Fact]
        public void ToScanPositions_ReadsNumberQuantityAndDescriptionForms()
        {
            // Entries split on '|' and fields on ';', giving number only, then number;quantity,
            // then number;description;quantity.
            ScanPositionList list = "4711|4712;3|4713;Schraube;5".ToScanPositions();

            Assert.Equal(3, list.Count);
            Assert.Equal("4711", list[0].Number);
            // A quantity that is not given reads as 0.
            Assert.Equal(0, list[0].Quantity);
            Assert.Equal("4712", list[1].Number);
            Assert.Equal(3, list[1].Quantity);
            Assert.Equal("4713", list[2].Number);
            Assert.Equal("Schraube", list[2].Description);
            Assert.Equal(5, list[2].Quantity);
            // Printing writes every entry in the full three-field form, leaving the description
            // empty where none was given.
            Assert.Equal("4711;;0|4712;;3|4713;Schraube;5", list.ToString());
        }

        [Fact]
        public void ToScanPosition_RejectsTooManyFieldsAndBadQuantity()
        {
            // Four fields yield null, not an exception.
            Assert.Null("1;2;3;4".ToScanPosition());
            Assert.Null("".ToScanPositions());
            // A present but empty quantity field throws instead of defaulting to 0.
            Assert.Throws<FormatException>(() => "4711;".ToScanPosition());
        }

        [Fact]
        public void Encrypt_IsUndoneByDecryptWithTheSameSaltOnly()
        {
            string cipher = "vertrieb1".Encrypt("ENCRYPTION_KEY_PLACEHOLDER");

            Assert.NotEqual("vertrieb1", cipher);
            Assert.Equal("vertrieb1", cipher.Decrypt("ENCRYPTION_KEY_PLACEHOLDER"));
            Assert.ThrowsAny<Exception>(() => "kein base64!".Decrypt("ENCRYPTION_KEY_PLACEHOLDER"));
        }
    }
}
