/*
 * Widget scripts are tested on objects built in code and driven by EngineHost. A test attaches the
 * named child objects a script works with, adds the script, then calls Step or Run on the host to
 * advance frames and time. It then checks labels, sprite names, colours, scales and active flags.
 * The helpers Child, BunIcon, Part and RecordRow build or fetch those pieces.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The game's small widget scripts, each run through its own lifecycle on hand-made objects.</summary>
	public class WidgetTests
	{
		/// <summary>
		/// Makes a child GameObject with the given name under parent and adds T to it. The names
		/// matter because the tests later find the parts with transform.Find.
		/// </summary>
		static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child.AddComponent<T>();
		}

		static BunIconController BunIcon(int imageType)
		{
			GameObject icon = new GameObject("BunIcon");
			Child<UILabel>(icon, "LabelNumber");
			Child<UISprite>(icon, "SpriteFace");
			Child<UISprite>(icon, "SpriteExp");
			Child<UISlicedSprite>(icon, "SlicedSpritePanel");
			// The four children and imageType are all in place before the single Step. Whatever
			// the controller does on its first frame therefore sees the full hierarchy and the
			// chosen type.
			BunIconController bun = icon.AddComponent<BunIconController>();
			bun.imageType = imageType;
			EngineHost.Step();
			return bun;
		}

		static UISprite Part(BunIconController bun, string name)
		{
			return bun.transform.Find(name).GetComponent<UISprite>();
		}

		[Fact]
		public void BunIconShowsCountFaceExpressionAndShape()
		{
			Fresh.Engine();
			BunIconController bun = BunIcon(0);
			// With imageType 0 the bun type picks the face sprite, e.g. type 2 gives "bun-C". With
			// imageType 1 the face becomes "shape" plus the type, and it is tinted.
			bun.NumberCount = 3;
			bun.SetBunType(2);
			Assert.Equal("3", bun.transform.Find("LabelNumber").GetComponent<UILabel>().text);
			Assert.Equal("bun-C", Part(bun, "SpriteFace").spriteName);
			Assert.Equal("expression-L-0", Part(bun, "SpriteExp").spriteName);

			BunIconController shape = BunIcon(1);
			shape.SetBunType(3);
			Assert.Equal("shape3", Part(shape, "SpriteFace").spriteName);
			Assert.Equal(new Color(0.863f, 0f, 0f), Part(shape, "SpriteFace").color);
		}

		[Fact]
		public void BunIconFrameBlinksAtOneAndGetsItsColourBackAtZero()
		{
			Fresh.Engine();
			BunIconController bun = BunIcon(0);
			UISlicedSprite frame = bun.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite>();
			// A custom colour is set before the count changes, which proves that dropping to 0
			// restores this exact colour.
			Color saved = new Color(0.2f, 0.4f, 0.6f, 1f);
			frame.color = saved;
			bun.NumberCount = 1;
			EngineHost.Run(0.1f);
			Assert.NotEqual(saved, frame.color);
			// No Step follows, so the colour must come back inside the NumberCount setter itself.
			bun.NumberCount = 0;
			Assert.Equal(saved, frame.color);
		}

		[Fact]
		public void BlinkMeCyclesTheSpriteColourAndStopRestoresIt()
		{
			Fresh.Engine();
			GameObject go = new GameObject("Button");
			UISprite sprite = go.AddComponent<UISprite>();
			sprite.color = Color.gray;
			EffectByBinkMyColor blink = go.AddComponent<EffectByBinkMyColor>();
			// gameObjectClassName picks which component the effect recolours, here the UISprite on
			// the same object.
			blink.gameObjectClassName = "UISprite";
			EngineHost.Step();

			blink.StartBlinkMe();
			EngineHost.Step();
			Color first = sprite.color;
			Assert.NotEqual(Color.gray, first);
			// Each Step must produce a new colour, so the blink changes every frame.
			EngineHost.Step();
			Assert.NotEqual(first, sprite.color);

			blink.StopBlinkMe();
			// After stopping, the colour has 0.1 s to return to grey, and no
			// SyvolinEffectByBlinkColor may be left on the object.
			EngineHost.Run(0.1f);
			Assert.Equal(Color.gray, sprite.color);
			Assert.Null(go.GetComponent<SyvolinEffectByBlinkColor>());
		}

		[Fact]
		public void LightAnimationTurnsTheLightFromRedToBlue()
		{
			Fresh.Engine();
			GameObject go = new GameObject("Light");
			Light light = go.AddComponent<Light>();
			go.AddComponent<LightAnimationEffectController>();
			// After a single Step the light already holds its starting colour.
			EngineHost.Step();
			Assert.Equal(new Color(1f, 0f, 0.45f), light.color);
			EngineHost.Run(5f / 60f); // blue rises in 3 frames, then red falls in 3
			Assert.Equal(new Color(0f, 0f, 1f), light.color);
		}

		[Fact]
		public void LabelShowsThenFadesOutAndRests()
		{
			Fresh.Engine();
			UILabel label = new GameObject("Label").AddComponent<UILabel>();
			// Alpha starts at 0, so reading 1 after one Step shows that the Show state set it.
			label.alpha = 0f;
			LabelLogic logic = label.gameObject.AddComponent<LabelLogic>();
			logic.State = LabelLogic.LabelState.Show;
			EngineHost.Step();
			Assert.Equal(1f, label.alpha);
			// One second in, the label is mid-fade. After two seconds it is fully transparent and
			// the state has moved to Yes.
			EngineHost.Run(1f);
			Assert.InRange(label.alpha, 0.01f, 0.99f);
			EngineHost.Run(1f);
			Assert.Equal(0f, label.alpha);
			Assert.Equal(LabelLogic.LabelState.Yes, logic.State);
		}

		[Fact]
		public void GoodTipHidesThenShowsWithAPunchAndHidesAgain()
		{
			Fresh.Engine();
			GameObject go = new GameObject("GoodTip");
			GoodTipLogic tip = go.AddComponent<GoodTipLogic>();
			EngineHost.Step();
			Assert.False(go.activeSelf);

			// StartGoodLabel reactivates the tip at once, with no Step, and within 0.1 s its scale
			// leaves one.
			tip.StartGoodLabel();
			Assert.True(go.activeSelf);
			EngineHost.Run(0.1f);
			Assert.NotEqual(Vector3.one, go.transform.localScale);

			tip.DestroyGoodLabel();
			EngineHost.Step();
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void AutoDestroyersRemoveTheirObjects()
		{
			Fresh.Engine();
			GameObject timed = new GameObject("Effect");
			timed.AddComponent<AutoDelayDestroy>();
			EngineHost.Run(0.9f);
			// The delay lies between 0.9 s and 1.2 s. The == null checks rely on Unity's
			// overloaded equality, which treats a destroyed object as null.
			Assert.True(timed != null);
			EngineHost.Run(0.3f);
			Assert.True(timed == null);

			GameObject bubble = new GameObject("Bubble");
			GameObject inside = new GameObject("Bun");
			inside.transform.parent = bubble.transform;
			// The bubble stays while it holds a child and is gone within 0.1 s once that only
			// child is destroyed.
			bubble.AddComponent<BubbleAutoDestroyScript>();
			EngineHost.Run(0.1f);
			Assert.True(bubble != null);
			UnityEngine.Object.Destroy(inside);
			EngineHost.Run(0.1f);
			Assert.True(bubble == null);
		}

		[Fact]
		public void NowTimeLabelShowsTheClock()
		{
			Fresh.Engine();
			UILabel label = new GameObject("Clock").AddComponent<UILabel>();
			label.gameObject.AddComponent<NowTimeUILabel>();
			EngineHost.Run(0.1f);
			// The text must be two-digit hours, minutes and seconds joined by colons, with nothing
			// else.
			Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), label.text);
		}

		[Fact]
		public void FpsLabelShowsTheFrameRate()
		{
			Fresh.Engine();
			UILabel label = new GameObject("Fps").AddComponent<UILabel>();
			label.gameObject.AddComponent<FpsNGUI>();
			// 0.6 s of host time must yield exactly "60.00", with two decimals.
			EngineHost.Run(0.6f);
			Assert.Equal("60.00", label.text);
		}

		[Fact]
		public void PreLoadSettingHidesThePanelsWhenTheSceneStarts()
		{
			Fresh.Engine();
			string[] panels = { "Panel-StageClear", "Panel-PopupMenu", "Panel_BuyCoins", "Panel-GameOver" };
			EngineHost.RegisterScene("Game", () => {
				// PreLoadSetting is added before any panel exists, so looking the panels up at the
				// moment it is added would miss them.
				new GameObject("PreLoad").AddComponent<PreLoadSetting>();
				foreach (string name in panels) {
					new GameObject(name);
				}
			});
			EngineHost.LoadScene("Game");
			foreach (string name in panels) {
				// Each panel's name is passed as the assertion message, so a failure names the
				// panel still active.
				Assert.False(Array.Find(EngineHost.Objects, o => o.name == name).activeSelf, name);
			}
		}

		[Fact]
		public void SuccessDialogShrinksItsTextsOnAwake()
		{
			Fresh.Engine();
			GameObject dialog = new GameObject("SuccessDialog");
			// The dialog stays inactive while the script is added and its fields are filled. In
			// Unity, Awake on an inactive object waits until activation, so it runs with the
			// fields already set.
			dialog.SetActive(false);
			SuccessDialogLogic logic = dialog.AddComponent<SuccessDialogLogic>();
			GameObject[] texts = new GameObject[5];
			for (int i = 0; i < texts.Length; i++) {
				texts[i] = new GameObject("Text" + i);
				// Each text gets a distinct size. For example, Text2 starts at (30, 22, 1) and
				// must end at (0.003, 0.0022, 0.0001), each axis times 0.0001.
				texts[i].transform.localScale = new Vector3(30f, 20f + i, 1f);
			}
			logic.starLabel = texts[0];
			logic.starText = texts[1];
			logic.coinLabel = texts[2];
			logic.coinText = texts[3];
			logic.youwin = texts[4];
			dialog.SetActive(true);
			for (int i = 0; i < texts.Length; i++) {
				Vector3 s = texts[i].transform.localScale;
				Assert.Equal(new[] { 30f * 0.0001f, (20f + i) * 0.0001f, 0.0001f }, new[] { s.x, s.y, s.z });
			}
		}

		static RecordItemController RecordRow(bool active)
		{
			GameObject row = new GameObject("Row");
			// An inactive row has not run Awake, yet SetInfo must still fill its labels.
			row.SetActive(active);
			foreach (string name in new[] { "Label-Item-No", "Label-Item-Name", "Label-Item-ScoreLevel", "Label-Item-Date" }) {
				Child<UILabel>(row, name);
			}
			return row.AddComponent<RecordItemController>();
		}

		[Fact]
		public void RecordRowFillsItsFourLabelsAwakeOrNot()
		{
			Fresh.Engine();
			DateTime date = new DateTime(2014, 3, 5, 14, 7, 0);
			foreach (bool active in new[] { true, false }) {
				RecordItemController row = RecordRow(active);
				row.SetInfo(3, "Ann", 1234, date);
				Func<string, string> text = name => row.transform.Find(name).GetComponent<UILabel>().text;
				// The rank shows with a trailing dot and the score as plain digits. The date is
				// the culture's short date, a newline, then the short time.
				Assert.Equal("3.", text("Label-Item-No"));
				Assert.Equal("Ann", text("Label-Item-Name"));
				Assert.Equal("1234", text("Label-Item-ScoreLevel"));
				Assert.Equal(date.ToShortDateString() + "\n" + date.ToShortTimeString(), text("Label-Item-Date"));
			}
		}
	}
}
