/*
 * Holds the AcceptTask6 script that WorldJobsTests also uses. Its one test enters the world,
 * checks the main screen, accepts task 6, travels outside the city, and splits the output at the
 * last MainCamera to compare the screens before and after.
 */
using Xunit;

public class WorldTests
{
	//向王捕头接"出城历练"(任务6): 世界地图上的城外接了它才开
	public const string AcceptTask6 = "touch 102\nwait 60\nclick weixuanzhong\nclick MaskTexture\nclick AdUI_RWDH/AdItem_RWDH3/Button_AcTask\nwait 60\n";

	//J6 进入世界: 主界面显示角色名和钱; 接任务6后世界地图上点城外, 走到后换图, 场景重载为城外
	[Fact]
	public void EnterWorldAndChangeMap()
	{
		string output = Harness.Play(Harness.EnterWorld("j6hero") + "screen\n" + AcceptTask6 + "click WorldBtn\nclick AdUI_WorldMap/12\nwait 60\nscreen");
		int second = output.LastIndexOf("MainCamera");
		string first = output.Substring(0, second);
		Assert.Contains("RoleName label=\"j6hero\"", first);
		Assert.Contains("YuanBao label=\"1000\"", first);
		Assert.Contains("TongQian label=\"5000\"", first);
		Assert.Contains("Label label=\"长安城\"", first);
		Assert.Contains("Label label=\"城外\"", output.Substring(second));
	}
}
