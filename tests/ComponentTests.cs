/*
 * Unlike the Level tests, these start an empty scene with Engine.NewScene and build bare
 * GameObjects that carry one component each. They step time with Engine.Frame or start the work
 * with SendMessage. The last test round-trips a Hashtable through pickle with no scene at all.
 */
using System.Collections;
using System.IO;
using EVDARIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Jobs 11 and 16 to 18: components that Unity runs on whatever object carries them, and pickle.
public class ComponentTests {
	/// <summary>
	/// Names the object after the component type; a null parent leaves it at the scene root.
	/// </summary>
	static T put<T>(Transform parent = null) where T : Component {
		GameObject made = new GameObject(typeof(T).Name);
		made.transform.parent = parent;
		return made.AddComponent<T>();
	}

	static void frames(int count, float seconds) {
		for (int i = 0; i < count; i++) {
			Engine.Frame(seconds);
		}
	}

	[Fact]
	public void buttonControllerCountsTheSecondsThePointerStaysOver() {
		Engine.NewScene();
		ButtonController button = put<ButtonController>();
		button.OnPointerEnter(new PointerEventData());
		// Eight frames of 1/16 s sum to exactly 0.5, since 1/16 is exact in binary, so
		// Assert.Equal on floats holds.
		frames(8, 0.0625f);
		Assert.Equal(0.5f, button.clicking);
		button.OnPointerExit(new PointerEventData());
		frames(1, 0.0625f);
		Assert.Equal(0, button.clicking);
	}

	[Fact]
	public void buttonJiggleTurnsAlongItsCurveEveryDelayAndRestsAtItsEnd() {
		Engine.NewScene();
		ButtonJiggle jiggle = put<ButtonJiggle>();
		jiggle.jiggleDelay = 1;
		jiggle.influence = 2;
		// The curve peaks at 10 and ends at 3, so with influence 2 the top turn is 20 degrees and
		// the resting turn is 6.
		jiggle.enter = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 10), new Keyframe(1, 3));
		float most = 0;
		int resting = 0;
		for (int i = 0; i < 100; i++) {
			Engine.Frame(0.03125f);
			Quaternion turn = jiggle.transform.localRotation;
			// Gives the angle of a turn about z in degrees, read from the quaternion's z and w.
			float angle = (float)(2 * System.Math.Atan2(turn.z, turn.w) * 180 / System.Math.PI);
			most = System.Math.Max(most, angle);
			// Between jiggles it rests at the curve's end value times influence.
			resting += System.Math.Abs(angle - 6) < 0.01f ? 1 : 0;
		}
		// Frames of 1/32 s can miss the exact peak, hence a range that reaches just below 20.
		Assert.InRange(most, 19.5f, 20.01f);
		Assert.True(resting >= 25, "rested " + resting + " frames");
	}

	[Fact]
	public void removeCollidersStripsEveryDescendantButNotTheObjectItself() {
		Engine.NewScene();
		RemoveColliders remover = put<RemoveColliders>();
		remover.gameObject.AddComponent<BoxCollider>();
		BoxCollider child = put<BoxCollider>(remover.transform);
		child.gameObject.AddComponent<MeshCollider>();
		CapsuleCollider grandchild = put<CapsuleCollider>(child.transform);
		grandchild.gameObject.AddComponent<SphereCollider>();

		remover.SendMessage("OnDrawGizmos");
		// The remover's own BoxCollider stays; asking for the base Collider below shows that every
		// kind of collider is gone from the child and the grandchild.
		Assert.NotNull(remover.GetComponent<BoxCollider>());
		Assert.Null(child.gameObject.GetComponent<Collider>());
		Assert.Null(grandchild.gameObject.GetComponent<Collider>());
	}

	[Fact]
	public void removeFitTextTurnsRichTextAndBestFitOffBelowItAndRemovesItself() {
		Engine.NewScene();
		RemoveFitText remover = put<RemoveFitText>();
		// The inner put makes a child Text under the remover, and the outer one makes a grandchild
		// under that child.
		Text text = put<Text>(put<Text>(remover.transform).transform);
		text.resizeTextForBestFit = true;

		remover.SendMessage("OnDrawGizmos");
		Assert.False(text.supportRichText);
		Assert.False(text.resizeTextForBestFit);
		Assert.False(text.transform.parent.GetComponent<Text>().supportRichText);
		Assert.Null(remover.gameObject.GetComponent<RemoveFitText>());
	}

	[Fact]
	public void setUVBySpriteGivesEachChildItsCellsOffsetAndTiling() {
		Engine.NewScene();
		SetUVBySprite sprite = put<SetUVBySprite>();
		sprite.xSpriteSize = 4;
		sprite.ySpriteSize = 2;
		sprite.x = 2;
		sprite.y = 1;
		sprite.rowSpan = 2;
		Renderer first = put<Renderer>(sprite.transform);
		Renderer second = put<Renderer>(sprite.transform);
		frames(1, 0.02f);
		foreach (Renderer child in new[] { first, second }) {
			// Both ratios, x / xSpriteSize = 2 / 4 and y / ySpriteSize = 1 / 2, equal 0.5, the
			// expected offset.
			Assert.Equal(new Vector2(0.5f, 0.5f), child.material.mainTextureOffset);
			Assert.Equal(new Vector2(0.5f, 0.5f), child.material.mainTextureScale);
		}
	}

	[Fact]
	public void textureAnimatorStepsAcrossThenDownThenBackToTheFirstFrame() {
		Engine.NewScene();
		TextureAnimator animator = put<TextureAnimator>();
		Material material = animator.gameObject.AddComponent<Renderer>().material;
		animator.columns = 2;
		animator.rows = 2;
		animator.tickrate = 0.25f;
		animator.speed = 2;
		Vector2[] expected = { new Vector2(0.5f, 0), new Vector2(0, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0, 0) };
		foreach (Vector2 offset in expected) {
			// Two frames of 0.0625 s make 0.125 s, which is the tickrate 0.25 divided by speed 2,
			// so each pass should advance one cell: across, then down to y = -0.5, then back to
			// the start.
			frames(1, 0.0625f);
			frames(1, 0.0625f);
			Assert.Equal(offset, material.mainTextureOffset);
			// The _SubNormal texture is expected to move the opposite way, at the negated offset.
			Assert.Equal(new Vector2(-offset.x, -offset.y), material.GetTextureOffset("_SubNormal"));
		}
	}

	[Fact]
	public void pickleGivesTheHashtableBackThroughAFileAndThroughAString() {
		Hashtable table = new Hashtable { { "Data", new ArrayList { new ArrayList { 1.5f, -2f }, 3f } }, { "name", "cave" } };
		string path = Path.Combine(Path.GetTempPath(), "pickle-test.bin");
		pickle.dump(path, table);
		foreach (Hashtable back in new[] { pickle.load(path), pickle.loads(pickle.dumps(table)) }) {
			Assert.Equal("cave", back["name"]);
			ArrayList data = (ArrayList)back["Data"];
			Assert.Equal(new ArrayList { 1.5f, -2f }, (ArrayList)data[0]);
			// Boxed floats compare by type as well, so this also checks that 3f comes back as a
			// float and not as a double.
			Assert.Equal(3f, data[1]);
		}
		// Reached only when every assertion above passes; a failed run leaves the file behind.
		File.Delete(path);
	}
}
