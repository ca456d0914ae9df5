using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void SliderLabelShowsTenfoldRounded()
    {
        Run("send \"SFX Value\" value_toText 0.46");
        Assert.Equal("5", Find<Text>("SFX Value").text);
    }
}
