using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class TitleJobsTests : GameTest
{
    readonly ITestOutputHelper o;
    public TitleJobsTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Debug1()
    {
        title();
        Host.PointerDown(new Vector2(300, 400)); Host.Frame(); Host.PointerUp(new Vector2(300, 400)); Host.Run(1.5f);
        Assert.True(Host.Click("Canvas/Menu0/SaveMenuInner/SaveFile"));
        Assert.True(Host.Click("Canvas/Menu0/SaveDetailsInner/Image/NextButton")); Host.Run(1.5f);
        Assert.True(Host.Click("Canvas/Menu1/TutorialButton")); Host.Run(2f);
        Assert.True(Host.Click("Canvas/ReturnButton"));
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            var c = GameObject.Find("Canvas");
            o.WriteLine(i + " " + string.Join(",", Host.Roots().Select(r => r.name)) + " " + (c && c.transform.Find("Menu1") ? c.transform.Find("Menu1").gameObject.activeSelf + "" : "-"));
        }
        o.WriteLine(string.Join("\n", Host.Exceptions));
    }
}
