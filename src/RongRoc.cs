/*
 * Moves two hanging ropes that share one length budget: each rope runs from a stack side point to
 * a head, and every physics step the difference between the heads' pulls lengthens one rope and
 * shortens the other, moving the heads vertically in opposite directions. Start rebuilds the
 * sprites and colliders on the stacks and a bar between them, then builds both ropes. Break events
 * set flags that pick the branch UpdateChuyenDong runs.
 */
using UnityEngine;

public class RongRoc : MonoBehaviour {
	public Transform transStack1_Side;
	public Transform transStack1_Mid;
	public Transform transStack2_Side;
	public Transform transStack2_Mid;

	public SoiDayFixedLength soiDay1;
	public SoiDayFixedLength soiDay2;
	public SoiDayFixedLength soiDayMiddle;
	public DauRongRoc dauRongRoc1;
	public DauRongRoc dauRongRoc2;

	private float middleLength;

	/// <summary>
	/// Length budgets, both starting at the summed rope lengths. Index 0 caps rope 1 and index 1
	/// caps rope 2; the opposite rope's break resets one of them.
	/// </summary>
	float[] lengthMax = new float[2];

	/// <summary>
	/// Broken flags for rope 1, rope 2 and the middle rope, in that order.
	/// </summary>
	bool[] soiDayIsBroke = new bool[3];

	public float SpeedScale = 1;
	/// <summary>
	/// Copied once at the end of Start, so later edits to SpeedScale do not change the motion.
	/// </summary>
	float _speedScale = 1;

	// Use this for initialization
	void Start () {

		UpdateVisual ();

		for (int i = 0; i < 3; i++) {
			soiDayIsBroke [i] = false;
		}		
		InitRongRocTest ();
		_speedScale = SpeedScale;
	}

	void UpdateVisual()
	{
		// The renderer lists are gathered before any new sprite is added, so only the old
		// renderers are destroyed.
		foreach(SpriteRenderer oldRenderer in transStack1_Side.parent.GetComponentsInChildren<SpriteRenderer>())
		{
			GameObject.Destroy (oldRenderer);
		}
		foreach(SpriteRenderer oldRenderer in transStack2_Side.parent.GetComponentsInChildren<SpriteRenderer>())
		{
			GameObject.Destroy (oldRenderer);
		}
		if (dauRongRoc1.GetComponent<SpriteRenderer> () != null) {
			GameObject.Destroy (dauRongRoc1.GetComponent<SpriteRenderer> ());
		}
		if (dauRongRoc2.GetComponent<SpriteRenderer> () != null) {
			GameObject.Destroy (dauRongRoc2.GetComponent<SpriteRenderer> ());
		}
		if (transStack1_Side.parent.GetComponent<SpriteRenderer> () != null) {
			GameObject.Destroy (transStack1_Side.parent.GetComponent<SpriteRenderer> ());
		}
		if (transStack2_Side.parent.GetComponent<SpriteRenderer> () != null) {
			GameObject.Destroy (transStack2_Side.parent.GetComponent<SpriteRenderer> ());
		}

		//puli
		GameObject objDauNoi1 = new GameObject ("daunoi_1");
		objDauNoi1.transform.parent = transStack1_Side;
		// AddMissingComponent reuses a collider already on the stack parent. The 0.25 offset lines
		// it up with the end piece at local x 0.25.
		CircleCollider2D col = NGUITools.AddMissingComponent<CircleCollider2D> (transStack1_Side.transform.parent.gameObject);
		col.offset  = new Vector2( 0.25f, 0);
		col.radius = 0.3f;
		objDauNoi1.transform.localScale = Vector3.one;
		objDauNoi1.transform.localPosition = new Vector3 (0.25f, 0, 0);
		SpriteRenderer spr = objDauNoi1.AddComponent<SpriteRenderer> ();
		spr.sprite = GameManager.GetSprite ("truc_rongroc_daunoi");
		spr.material = GameManager.instance.spriteModeMat;
		spr.sortingOrder = 1;

		GameObject objDauNoi2 = new GameObject ("daunoi_2");
		objDauNoi2.transform.parent = transStack2_Side;
		CircleCollider2D col2 = NGUITools.AddMissingComponent<CircleCollider2D> (transStack2_Side.transform.parent.gameObject);
		col2.offset = new Vector2 (-0.25f, 0);
		col2.radius = 0.3f;
		objDauNoi2.transform.localScale = new Vector3 (-1, 1, 1);
		objDauNoi2.transform.localPosition = new Vector3 (-0.25f, 0, 0);
		SpriteRenderer spr2 = objDauNoi2.AddComponent<SpriteRenderer> ();
		spr2.sprite = GameManager.GetSprite ("truc_rongroc_daunoi");
		spr2.material = GameManager.instance.spriteModeMat;
		spr2.sortingOrder = 1;

		GameObject trc1 = new GameObject ("truc_1");
		trc1.transform.parent = transStack1_Side;
		trc1.transform.localScale = Vector3.one;
		trc1.transform.localPosition = new Vector3 (0.25f, 0, 0);
		SpriteRenderer sprTrc1 = trc1.AddComponent<SpriteRenderer> ();
		sprTrc1.sprite = GameManager.GetSprite ("truc_rongroc");
		sprTrc1.material = GameManager.instance.spriteModeMat;
		sprTrc1.sortingOrder = 2;

		GameObject trc2 = new GameObject ("truc_2");
		trc2.transform.parent = transStack2_Side;
		trc2.transform.localScale = Vector3.one;
		trc2.transform.localPosition = new Vector3 (-0.25f, 0, 0);
		SpriteRenderer sprTrc2 = trc2.AddComponent<SpriteRenderer> ();
		sprTrc2.sprite = GameManager.GetSprite ("truc_rongroc");
		sprTrc2.material = GameManager.instance.spriteModeMat;
		sprTrc2.sortingOrder = 2;

		GameObject thanhnoi = new GameObject ("thanh_ngang");
		thanhnoi.transform.parent = transform;
		BoxCollider2D col2Thanhnoi = NGUITools.AddMissingComponent<BoxCollider2D> (thanhnoi);
		col2Thanhnoi.size = new Vector2(0.01f, 0.25f);
		float stackDistance = Vector3.Distance (transStack1_Mid.position, transStack2_Mid.position);
		// The bar collider is 0.01 wide before scaling, so it ends up (stackDistance - 1.25) units
		// wide. For example, stacks 3.25 apart give a scale of 200 and a 2-unit bar.
		thanhnoi.transform.localScale = new Vector3 ((stackDistance - 1.25f) * 100, 1, 1);
		thanhnoi.transform.localPosition = transStack1_Side.parent.localPosition + new Vector3 (stackDistance / 2.0f, 0.25f, 0);
		SpriteRenderer sprThanhnoi = thanhnoi.AddComponent<SpriteRenderer> ();
		sprThanhnoi.sprite = Resources.Load<Sprite>("Sprites/_diemnoi_rongroc");
		sprThanhnoi.sortingOrder = 1;
	}

	void InitRongRocTest()
	{
		middleLength = Vector3.Distance (transStack1_Mid.position, transStack2_Mid.position);

		soiDay1.connectObject1 = dauRongRoc1.gameObject;
		soiDay1.connectObject2 = transStack1_Side.gameObject;
		// Each rope starts exactly as long as the current gap from its head to its stack side.
		soiDay1.length = Vector3.Distance(dauRongRoc1.transform.position, transStack1_Side.position);
		if(soiDay1.OnEraseRopeTiles == null)
		{
			soiDay1.OnEraseRopeTiles = delegate{};
		}
		// This handler must be added before Create, because each tile subscribes to whatever
		// OnEraseRopeTiles holds when the tile is built. Every erased tile raises it, and
		// OnBreakDay1 ignores repeats.
		soiDay1.OnEraseRopeTiles += delegate{
			OnBreakDay1();
		};
		soiDay1.Create ();
		dauRongRoc1.startStack = transStack1_Side;
		dauRongRoc1.soiDayContainer = soiDay1.transform;
		dauRongRoc1.UpdateConnectItems ();

		soiDay2.connectObject2 = transStack2_Side.gameObject;
		soiDay2.connectObject1 = dauRongRoc2.gameObject;
		soiDay2.length = Vector3.Distance(transStack2_Side.position, dauRongRoc2.transform.position);
		if(soiDay2.OnEraseRopeTiles == null)
		{
			soiDay2.OnEraseRopeTiles = delegate{};
		}
		soiDay2.OnEraseRopeTiles += delegate{
			OnBreakDay2();
		};
		soiDay2.Create ();
		dauRongRoc2.startStack = transStack2_Side;
		dauRongRoc2.soiDayContainer = soiDay2.transform;
		dauRongRoc2.UpdateConnectItems ();

		// Both budgets start as the total length, for example 2.0 + 3.0 = 5.0.
		lengthMax [0] = soiDay1.length + soiDay2.length;
		lengthMax [1] = soiDay1.length + soiDay2.length;
		// The middle rope is built by the level editor, not here, so its tiles get the handler now.
		foreach (ErasableObject tile in soiDayMiddle.GetComponentsInChildren<ErasableObject>())
			tile.OnErase += OnBreakDayMid;
	}

	public void OnBreakDay1()
	{
		// Runs once per rope. Rope 2's budget becomes what head 1 still holds plus rope 2's
		// length: a remaining length of 1.5 and rope 2 at 3.0 give 4.5.
		if (soiDayIsBroke [0] == false) {
			soiDayIsBroke [0] = true;
			lengthMax [1] = this.dauRongRoc1.GetRemainLength () + this.soiDay2.length;
		}
	}

	public void OnBreakDay2()
	{
		if (soiDayIsBroke [1] == false) {
			soiDayIsBroke [1] = true;
			lengthMax [0] = this.dauRongRoc2.GetRemainLength () + this.soiDay1.length;
		}
	}

	public void OnBreakDayMid()
	{
		if (soiDayIsBroke [2] == false) {
			soiDayIsBroke [2] = true;
		}
	}

	void UpdateChuyenDong()
	{
		float lucKeo1 = this.soiDayIsBroke [0] ? 0 : this.dauRongRoc1.GetLucKeo();
		float lucKeo2 = this.soiDayIsBroke [1] ? 0 : this.dauRongRoc2.GetLucKeo();

		// A positive diff lengthens rope 1 and lowers head 1 while head 2 rises. With pulls 5 and
		// 3, a scale of 1 and a step of 0.02, delta is 0.04.
		float diff = Mathf.Abs (lucKeo1) - Mathf.Abs (lucKeo2);
		diff *= this._speedScale;

		// Combinations with an empty branch leave the ropes and heads unchanged this step.
		if (soiDayIsBroke [0] == true && soiDayIsBroke [1] == true && soiDayIsBroke [2] == true) {
			return;
		} else if (soiDayIsBroke [0] == true && soiDayIsBroke [1] == true && soiDayIsBroke [2] == false) {

		} else if (soiDayIsBroke [0] == true && soiDayIsBroke [1] == false && soiDayIsBroke [2] == true) {

		} else if (soiDayIsBroke [0] == true && soiDayIsBroke [1] == false && soiDayIsBroke [2] == false) {
			// With rope 1 gone, diff is -|pull 2| times the scale, so delta1 is negative. Rope 2
			// grows by -delta1, and head 1's remaining length shrinks by the same amount.
			if (diff < 0) {
				float delta1 = diff * Time.fixedDeltaTime;
				float soiday2Length = this.soiDay2.length;
				float dauRR1RemainLength = lengthMax [1] - soiday2Length;

				//TH soi 2 dai hon nua -> dut soi 2 luon
				if (soiday2Length >= (lengthMax [1] + middleLength)) {
					soiDay2.transform.GetChild (soiDay2.transform.childCount - 1).GetComponent<ErasableObject> ().Erase ();
					return;
				}

				//on dut soi
				if (diff < 0 && soiDayIsBroke [1] == false && soiday2Length > 0.35f && soiday2Length - delta1 > Vector3.Distance (transStack2_Side.position, dauRongRoc2.transform.position)) {
					delta1 = soiday2Length - Vector3.Distance (transStack2_Side.position, dauRongRoc2.transform.position);
					if (delta1 > 0)
						return;
				}

				soiDay2.UpdateLength (soiday2Length - delta1);
				dauRongRoc2.transform.position -= delta1 * Vector3.down;

				if (dauRongRoc2.mocXich != null)
					dauRongRoc2.mocXich.UpdateErasableChildren ();
				dauRongRoc1.SetRemainLength (dauRR1RemainLength + delta1);
			}
		} else if (soiDayIsBroke [0] == false && soiDayIsBroke [1] == true && soiDayIsBroke [2] == true) {

		} else if (soiDayIsBroke [0] == false && soiDayIsBroke [1] == true && soiDayIsBroke [2] == false) {
			// This mirrors the rope 1 case: here diff is +|pull 1| times the scale, so rope 1
			// grows and head 2's remaining length shrinks.
			if (diff > 0) {
				float delta2 = diff * Time.fixedDeltaTime;
				float soiday1Length = this.soiDay1.length;
				float dauRR2RemainLength = lengthMax [0] - soiday1Length;

				//TH soi 1 dai hon nua -> dut soi luon
				if (soiday1Length >= (lengthMax [0] + middleLength)) {
					soiDay1.transform.GetChild (soiDay1.transform.childCount - 1).GetComponent<ErasableObject> ().Erase ();
					return;
				}

				//on dut soi
				if (diff > 0 && this.soiDayIsBroke [0] == false && soiday1Length > 0.35f && soiday1Length + delta2 > Vector3.Distance (transStack1_Side.position, dauRongRoc1.transform.position)) {
					delta2 = Vector3.Distance (transStack1_Side.position, dauRongRoc1.transform.position) - soiday1Length;
					if (delta2 < 0)
						return;
				}

				soiDay1.UpdateLength (soiday1Length + delta2);
				dauRongRoc1.transform.position += delta2 * Vector3.down;
				if (dauRongRoc1.mocXich != null)
					dauRongRoc1.mocXich.UpdateErasableChildren ();
				dauRongRoc2.SetRemainLength (dauRR2RemainLength - delta2);
			}
		} else if (soiDayIsBroke [0] == false && soiDayIsBroke [1] == false && soiDayIsBroke [2] == true) {

		} else if (soiDayIsBroke [0] == false && soiDayIsBroke [1] == false && soiDayIsBroke [2] == false) {

			if (diff != 0) {
				float delta = diff * Time.fixedDeltaTime;
				float soiday1Length = this.soiDay1.length;
				// Rope 2's share is derived from the budget, so the two ropes always sum to
				// lengthMax[0].
				float dauRR2RemainLength = lengthMax [0] - soiday1Length;

				//on dut soi
				if (diff > 0 && this.soiDayIsBroke [0] == false && soiday1Length > 0.35f && soiday1Length + delta > Vector3.Distance (transStack1_Side.position, dauRongRoc1.transform.position)) {
					delta = Vector3.Distance (transStack1_Side.position, dauRongRoc1.transform.position) - soiday1Length;
					if (delta < 0)
						return;
				}
				if (diff < 0 && soiDayIsBroke [1] == false && dauRR2RemainLength > 0.35f && dauRR2RemainLength - delta > Vector3.Distance (transStack2_Side.position, dauRongRoc2.transform.position)) {
					delta = dauRR2RemainLength - Vector3.Distance (transStack2_Side.position, dauRongRoc2.transform.position);
					if (delta > 0)
						return;
				}

				// The move is applied only if both new lengths stay strictly between 0 and their
				// budgets. For example, with budget 5, rope 1 at 2 and delta 0.04, the ropes
				// become 2.04 and 2.96.
				if(soiday1Length + delta > 0 && 
					soiday1Length + delta < lengthMax[0] && 
					dauRR2RemainLength - delta > 0 &&
					dauRR2RemainLength - delta < lengthMax[1])
				{
					soiDay1.UpdateLength (soiday1Length + delta);
					soiDay2.UpdateLength (dauRR2RemainLength - delta);
					dauRongRoc1.transform.position += delta * Vector3.down;
					dauRongRoc2.transform.position -= delta * Vector3.down;
					if (dauRongRoc1.mocXich != null)
						dauRongRoc1.mocXich.UpdateErasableChildren ();
					if (dauRongRoc2.mocXich != null)
						dauRongRoc2.mocXich.UpdateErasableChildren ();
				}
			}
		}
	}

	void FixedUpdate () {
		UpdateChuyenDong ();
	}
}
