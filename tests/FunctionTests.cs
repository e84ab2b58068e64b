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
            Assert.Equal(new Version(1, 3, 4), Function.ComvertFWVersion("Main        Ver1.3E     2007/11/07"));
            Assert.Equal(new Version(1, 2, 0), Function.ComvertFWVersion("MAIN Ver1.2A 2016.10.27"));
        }

        [Fact]
        public void EnumTextsAndNumbersFollowTheirAttributes()
        {
            Assert.Equal(string.Empty, CommonAttribute.GetStringValue(SwitchBox.yobi0));
            Assert.Equal(SwitchBox.BoxNK, Function.StringToEnum("BoxNK", typeof(SwitchBox)));
            Assert.Throws<ArgumentException>(() => Function.StringToEnum("BoxXX", typeof(SwitchBox)));
            Assert.Equal(0, CommonAttribute.GetParamInt(StaticSensor.NONE));
            Assert.Equal(2, CommonAttribute.GetParamInt(StaticSensor.SCINTI_TLTS));
            Assert.Equal(-1, CommonAttribute.GetParamInt(StaticSensor.Nothing));
            Assert.Equal(default(StaticSensor), StaticSensor.NONE);
        }
    }
}
