/*
 * Checks Function's firmware-version parsing and how enum conversions handle blank and unknown
 * text.
 */
using System;
using Xunit;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace Tests
{
    public class FunctionTests
    {
        [Fact]
        public void FirmwareVersionTextOfBothModelsIsRead()
        {
            // The letter after the minor number becomes the third part: E gives 4 and A gives 0,
            // whatever text surrounds it.
            Assert.Equal(new Version(1, 3, 4), Function.ConvertFWVersion("Main        Ver1.3E     2007/11/07"));
            Assert.Equal(new Version(1, 2, 0), Function.ConvertFWVersion("MAIN Ver1.2A 2016.10.27"));
        }

        [Fact]
        public void UnsetMembersShowBlankAndUnknownTextIsRefused()
        {
            Assert.Equal(string.Empty, CommonAttribute.GetStringValue(StaticSensor.Nothing));
            Assert.Equal(SwitchBox.Nothing, Function.StringToEnum(string.Empty, typeof(SwitchBox)));
            Assert.Throws<ArgumentException>(() => Function.StringToEnum("BoxXX", typeof(SwitchBox)));
        }
    }
}
