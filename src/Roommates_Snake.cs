/*
 * Runs a Snake game on a grid of quads laid over the phone screen's bounds. Start builds the grid,
 * gives its border edge and corner tiles, then calls Restart to place a four-cell snake and a
 * pickup. Update polls four draggable direction buttons and restarts after a death once a
 * direction is pressed. It advances and redraws the snake on a tick, first after 0.1 seconds and
 * then every 0.3. The enabled flags of the pixel renderers also act as the occupancy map that
 * Spawn reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Roommates_Snake : MonoBehaviour {

	public Renderer phoneScreen;
	Renderer[,] m_pixels;
	int m_width;
	int m_height;
	Vector2 m_startPos;

	bool m_dead = false;

	Vector2 m_pickUpPos;

	List<Vector2> m_snakePos = new List<Vector2>();
	int m_snakeLength = 4;

	public Material normalMaterial;
	public Material pickUpMaterial;
	public Material edgeMaterial;
	public Material edgeCornerMaterial;
	public GameObject connection;

	public ArcaneTextField text;
	int m_score = 0;

	float m_tickTimer = 0.1f;

	float size;


	Vector2 m_moveDir = new Vector2(0,0);
	Vector2 m_lastMoveDir = new Vector2(0,0);

	float m_inputLock = 0;

	public Transform content;
	float m_buffer = 0.75f;


	List<GameObject> conenctionObjects = new List<GameObject>();

	public AudioSource winSound;
	public AudioSource pickUp;

	public GameObject left;
	public GameObject right;
	public GameObject up;
	public GameObject down;

	bool m_leftReleased = true;
	bool m_rightReleased = true;
	bool m_upReleased = true;
	bool m_downReleased = true;

	// Use this for initialization
	void Start () {
		Bounds bounds = phoneScreen.bounds;

		TorvaBexDebugLines.AddBounds(bounds, Color.red, 100);

		print (bounds);


		// Each cell is a fifteenth of the screen width; the row count is however many such cells
		// fit along z, truncated.
		size = bounds.size.x / 15.0f;
		m_width = (int)(bounds.size.x / size);
		m_height = (int)(bounds.size.z / size);

		// Leftover beyond whole cells plus one cell; half of it pulls the origin in from the +x
		// and -z corner.
		float diffWidth = bounds.size.x % (m_width * size);
		float diffHeight = bounds.size.z % (m_height * size);
		diffHeight = diffHeight + (size);
		diffWidth += size;


		Vector3 gridOrigin = new Vector3(bounds.center.x + (bounds.extents.x)- (diffWidth * 0.5f) , bounds.center.y, bounds.center.z - (bounds.extents.z) + (diffHeight * 0.5f));

		m_pixels = new Renderer[m_width, m_height];

		TorvaBexDebugLines.AddSphere(gridOrigin, 0.1f, Color.magenta, 100);


		for (int x = 0; x < m_width; x++) {
			for (int y = 0; y < m_height; y++) {
				GameObject q = GameObject.CreatePrimitive(PrimitiveType.Quad);
				q.transform.position = gridOrigin + new Vector3(-size * x, 0.02f, size * y);
				// Interior cells are scaled by m_buffer (0.75) to leave gaps; border tiles are set
				// back to full size below.
				q.transform.localScale = Vector3.one * size * m_buffer;
				q.transform.forward = Vector3.down;

				q.transform.parent = content;
				// Rows are stored flipped, so index 0 is the row with the largest z.
				m_pixels[x, m_height-1-y] = q.renderer;
			}
		}

		// Start column is (m_width-2)/2 truncated, so 15 columns give 6; row 1 is the first
		// interior row.
		m_startPos = new Vector2((int)((m_width-2) * 0.5f),1);


		for (int x = 0; x < m_width; x++) {
			m_pixels[x,0].sharedMaterial = edgeMaterial;
			m_pixels[x,0].transform.Rotate(0, 90, 0, Space.Self);
			m_pixels[x,0].transform.localScale = Vector3.one * size;
			m_pixels[x,m_height-1].sharedMaterial = edgeMaterial;
			m_pixels[x,m_height-1].transform.Rotate(0, 270, 0, Space.Self);
			m_pixels[x,m_height-1].transform.localScale = Vector3.one * size;

		}

		for (int y = 0; y < m_height; y++) {
			m_pixels[0,y].sharedMaterial = edgeMaterial;
			m_pixels[0,y].transform.Rotate(0, 180, 0, Space.Self);
			m_pixels[0,y].transform.localScale = Vector3.one * size;

			m_pixels[m_width-1,y].sharedMaterial = edgeMaterial;
			m_pixels[m_width-1,y].transform.localScale = Vector3.one * size;

		}

		// Corners are set after the edge loops so they replace the edge material there.
		m_pixels[0,0].sharedMaterial = edgeCornerMaterial;
		m_pixels[0,0].transform.eulerAngles = new Vector3(90, 90, 0);

		m_pixels[0,m_height-1].sharedMaterial = edgeCornerMaterial;
		m_pixels[0,m_height-1].transform.eulerAngles = new Vector3(90, 180, 0);

		m_pixels[m_width-1,0].sharedMaterial = edgeCornerMaterial;
		m_pixels[m_width-1,0].transform.eulerAngles = new Vector3(90, 0, 0);

		m_pixels[m_width-1,m_height-1].sharedMaterial = edgeCornerMaterial;


		Restart();
	}
	
	// Update is called once per frame
	void Update () {

		m_inputLock-=Time.deltaTime;
		if (m_inputLock <= 0) {

			GetInputs();
		}

		// Death clears m_moveDir and locks input for 0.3 seconds, so a fresh press after that is
		// needed to restart.
		if (m_dead && m_moveDir != Vector2.zero) Restart();

		m_tickTimer -= Time.deltaTime;
		if (m_tickTimer <= 0 && !m_dead) {

			UpdateState();
			RenderGame();
			m_tickTimer = 0.3f;
		}
	}

	/// <summary>
	/// Clears the interior, lights each snake cell, and puts a connector between each pair of
	/// adjacent cells. Connectors are reused from conenctionObjects and created only when the snake
	/// is longer than the pool.
	/// </summary>
	void RenderGame() {
		SetAllPixels(false);

		for (int i = 0; i < m_snakePos.Count; i++) {
			SetPixel((int)m_snakePos[i].x, (int)m_snakePos[i].y, true, normalMaterial);
		}

		for (int i = 0; i < m_snakePos.Count-1; i++) {
			Vector3 first = GetPixel(m_snakePos[i]).transform.position;
			Vector3 second = GetPixel(m_snakePos[i+1]).transform.position;

			GameObject g;
			if (conenctionObjects.Count <= i) {
				conenctionObjects.Add(Instantiate(connection) as GameObject);
				g = conenctionObjects[conenctionObjects.Count-1];
				g.transform.parent = content;
			}
			else {
				g = conenctionObjects[i];
			}

			g.transform.position = (first + second) * 0.5f;

			g.transform.localScale = Vector3.one * size * m_buffer;


			// A segment running mostly along z gets rotation (90,90,0), otherwise (90,180,0).
			if (Mathf.Abs(Vector3.Dot(Vector3.forward, Vector3.Normalize(first - second))) > 0.5) {
				g.transform.eulerAngles = new Vector3(90,90,0);
			}
			else {
				g.transform.eulerAngles = new Vector3(90,180,0);
			}


		}

		SetPixel((int)m_pickUpPos.x, (int)m_pickUpPos.y, true, pickUpMaterial);
	}

	/// <summary>
	/// A button sets a direction only on the frame its drag begins and must be let go before it can
	/// set one again. If several begin together, the later check wins.
	/// </summary>
	void GetInputs () {
		if (BetterDragRigidbodies.IsGettingDragged(left) && m_leftReleased) {
			m_moveDir = new Vector2(-1, 0);
			m_leftReleased = false;
		}
		else if (!BetterDragRigidbodies.IsGettingDragged(left)) {
			m_leftReleased = true;
		}

		if (BetterDragRigidbodies.IsGettingDragged(right) && m_rightReleased) {
			m_moveDir = new Vector2(1, 0);
			m_rightReleased = false;
		}
		else if (!BetterDragRigidbodies.IsGettingDragged(right)) {
			m_rightReleased = true;
		}

		if (BetterDragRigidbodies.IsGettingDragged(up) && m_upReleased) {
			m_moveDir = new Vector2(0, 1);
			m_upReleased = false;
		}
		else if (!BetterDragRigidbodies.IsGettingDragged(up)) {
			m_upReleased = true;
		}

		if (BetterDragRigidbodies.IsGettingDragged(down) && m_downReleased) {
			m_moveDir = new Vector2(0, -1);
			m_downReleased = false;
		}
		else if (!BetterDragRigidbodies.IsGettingDragged(down)) {
			m_downReleased = true;
		}
	}

	void PickUp() {
		m_score++;
		m_snakeLength++;
		// Copying the tail grows the snake: 4 cells become 5, the head insert makes 6, and the
		// trim back to 5 drops a copy, so the old tail stays.
		m_snakePos.Insert(m_snakePos.Count-1, m_snakePos[m_snakePos.Count-1]);
		pickUp.Play();
		Spawn();
	}

	Renderer GetPixel(Vector2 input) {
		return m_pixels[(int)input.x,(int)input.y];
	}

	void Death () {
		m_inputLock = 0.3f;
		m_moveDir = new Vector2(0,0);
		content.gameObject.SetActive(false);
		text.gameObject.SetActive(true);
		text.text = "Game over! \nYour score: \n" + m_score.ToString();
		text.Update();
		m_lastMoveDir = new Vector2(0,0);
		winSound.Play();
	}
	
	void UpdateState() {
		if (m_moveDir == new Vector2(0,0)) return;
		Vector2 nextHead = m_snakePos[0];
		
		// A press opposite the last move (dot -1) is ignored. After Restart the last move is zero,
		// so any first direction is accepted.
		if (Vector2.Dot(m_moveDir, m_lastMoveDir) < -0.5f) {
			m_moveDir = m_lastMoveDir;
		}
		nextHead+=m_moveDir;


		// Border tiles sit at index 0 and the last index, so the head must stay within 1..width-2
		// and 1..height-2.
		if (nextHead.x >= m_width-1 || nextHead.x < 1 || nextHead.y >= m_height-1 || nextHead.y < 1) {
			m_dead = true;
		}

		// Every cell is checked, including the tail that this move would vacate, so entering the
		// tail's cell also kills.
		for (int i = 0; i < m_snakePos.Count; i++) {
			if (nextHead == m_snakePos[i]) {
				m_dead = true;
			}
		}

		if (m_dead) {
			Death();
			return;
		}
		// PickUp runs before the head is inserted so its tail copy is in place before the trim.
		if (nextHead == m_pickUpPos) {
			PickUp();
		}

		m_snakePos.Insert(0, nextHead);
		// With Count one over m_snakeLength after the insert, this single removal keeps the snake
		// at m_snakeLength cells.
		if (m_snakePos.Count >= m_snakeLength) m_snakePos.RemoveAt(m_snakePos.Count - 1);



		m_lastMoveDir = m_moveDir;
	}

	void Restart () {
		m_score = 0;
		text.gameObject.SetActive(false);
		content.gameObject.SetActive(true);
		m_moveDir = new Vector2(0,0);
		m_lastMoveDir = new Vector2(0,0);
		m_snakeLength = 4;

		SetAllPixels(false);
		m_dead = false;
		m_snakePos.Clear();

		// All cells start stacked on m_startPos, and the snake unfolds from that one cell over its
		// first moves.
		for (int i = 0; i < m_snakeLength; i++) {
			m_snakePos.Insert(0, m_startPos);
		}

		for (int i = 0; i < conenctionObjects.Count; i++) {
			// Connectors are parked 10 units below rather than destroyed, so RenderGame can reuse
			// them.
			conenctionObjects[i].transform.position = Vector3.down * 10;
		}

		// Lighting the start cell before Spawn keeps the pickup off it, because Spawn treats
		// enabled cells as taken.
		SetPixel((int)m_startPos.x, (int)m_startPos.y, true, normalMaterial);
		Spawn();
	}

	/// <summary>
	/// Only interior cells change; border tiles are left as they are.
	/// </summary>
	void SetAllPixels(bool state) {
		for (int x = 1; x < m_width-1; x++) {
			for (int y = 1; y < m_height-1; y++) {
				m_pixels[x,y].enabled = state;
			}
		}
	}

	void SetPixel(int x, int y, bool state, Material mat) {
		m_pixels[x,y].enabled = state;
		m_pixels[x,y].sharedMaterial = mat;
	}

	void Spawn() {
		List<Vector2> spawnablePos = new List<Vector2>();

		for (int x = 1; x < m_width-1; x++) {
			for (int y = 1; y < m_height-1; y++) {
				if (!m_pixels[x,y].enabled) spawnablePos.Add(new Vector2(x,y));
			}
		}

		// When no cell is free, the pickup is put on the head.
		if (spawnablePos.Count < 1) {
			m_pickUpPos = m_snakePos[0];
			return;
		}

		// Random.Range with ints excludes the upper bound, so every free cell can be picked.
		m_pickUpPos = spawnablePos[Random.Range(0, spawnablePos.Count)];
	}
}
