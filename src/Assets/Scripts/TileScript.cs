/*
 * Drives one letter tile on the board. Create instantiates it from a prefab just above the board,
 * and setting x or y works out its cell position and size from the GameManager's board bounds.
 * Each frame, Update slides the tile vertically toward that cell and spins it about the Y axis: to
 * 180 when selected and back to 0 when not. Which of the two text meshes shows the letter depends
 * on the angle, and the colour reflects the hot flag.
 */
using UnityEngine;
using Assets.Storage.RapidWordSweeper;

public class TileScript : MonoBehaviour
{
  GameSpecific _gameSpecific = null;
  GameManager _gameManager;
  [SerializeField]
  private char _character;
  private bool _hot;
  public bool _selected;
  public float rotation;
  public float rotationSpeed;

  static TileScript _tile;

  float targetTop;

  public int _x;
  public int _y;

  /// <summary>
  /// Searches the scene once and caches the result; if none is found, it stays null and the search
  /// is repeated on the next access.
  /// </summary>
  private GameSpecific gameSpecific
  {
    get
    {
      if (_gameSpecific == null)
      {
        _gameSpecific = UnityEngine.Object.FindObjectOfType<GameSpecific>();
      }
      return _gameSpecific;
    }
  }


  public GameManager gameManager
  {
    get
    {
      if (_gameManager == null)
      {
        _gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
      }
      return _gameManager;
    }
  }

  /// <summary>
  /// Expects at least two TextMesh children: the first found is the front face and the second is
  /// the back.
  /// </summary>
  private TextMesh characterTextFront
  {
    get
    {
      TextMesh[] textMeshes = GetComponentsInChildren<TextMesh>();
      return textMeshes[0];
    }
  }

  private TextMesh characterTextBack
  {
    get
    {
      TextMesh[] textMeshes = GetComponentsInChildren<TextMesh>();
      return textMeshes[1];
    }
  }

  /// <summary>
  /// Below 90 or above 270 degrees, the uppercase letter goes on the front mesh and the back is
  /// cleared; otherwise the reverse, with green or cyan in place of white or blue.
  /// </summary>
  private void UpdateCharacterText()
  {
    if (rotation < 90 || rotation > 270)
    {
      if (hot)
      {
        renderer.material.color = Color.blue;
      }
      else
      {
        renderer.material.color = Color.white;
      }
      characterTextFront.text = character.ToString().ToUpper();
      characterTextBack.text = string.Empty;
    }
    else
    {
      if (hot)
      {
        renderer.material.color = Color.cyan;
      }
      else
      {
        renderer.material.color = Color.green;
      }
      characterTextFront.text = string.Empty;
      characterTextBack.text = character.ToString().ToUpper();
    }
  }

  public char character
  {
    get
    {
      return _character;
    }
    set
    {
      _character = value;
      UpdateCharacterText();
    }
  }

  public bool hot
  {
    get
    {
      return _hot;
    }
    set
    {
      _hot = value;
      UpdateCharacterText();
    }
  }

  public bool selected
  {
    get
    {
      return _selected;
    }
    set
    {
      if (_selected != value)
      {
        // The integer Random.Range excludes its upper bound, so this picks Swoosh1 to Swoosh7, and
        // only when the value actually changes.
        int sound = UnityEngine.Random.Range(1, 8);
        if (gameSpecific != null)
        {
          gameSpecific.PlaySound("Sounds/Swoosh" + sound, Vector3.zero);
        }
        else
        {
          Debug.Log("Audio Manager null");
        }
      }
      _selected = value;
    }
  }

  // Use this for initialization
  void Start()
  {
    selected = false;
    // Starting at 270 makes an unselected tile spin forward past 360, wrap to 0 and stop.
    rotation = 270;
    rotationSpeed = 360.0f;
    Vector3 euler = transform.rotation.eulerAngles;
    transform.rotation = Quaternion.Euler(euler.x, rotation, euler.z);
  }

  public float maxWidth
  {
    get
    {
      return gameManager.BoardWidth / gameManager.columns;
    }
  }

  public float maxHeight
  {
    get
    {
      return gameManager.BoardHeight / gameManager.rows;
    }
  }

  /// <summary>
  /// Splits the board into cells and scales the tile to 80% of one cell; with BoardLeft 0 and
  /// 1-unit cells, x 2 gives 2 + 0.1 + 0.5 = 2.6. The horizontal position is applied at once, while
  /// the vertical one is only stored in targetTop for Update to approach.
  /// </summary>
  private void UpdateTile()
  {
    float left = gameManager.BoardLeft + maxWidth * x + maxWidth * 0.1f + maxWidth / 2;
    float width = maxWidth * 0.8f;
    targetTop = gameManager.BoardBottom + maxHeight * y + maxHeight * 0.1f + maxHeight / 2;
    float height = maxHeight * 0.8f;

    transform.position = new Vector3(left, transform.position.y, 0);
    transform.localScale = new Vector3(width, height, 1);
  }

  public int x
  {
    get
    {
      return _x;
    }
    set
    {
      _x = value;
      UpdateTile();
    }
  }

  public int y
  {
    get
    {
      return _y;
    }
    set
    {
      _y = value;
      UpdateTile();
    }
  }

  public static TileScript Create(GameManager gameManager, int x, int y, char character)
  {
    if (_tile == null)
    {
      _tile = Resources.Load<TileScript>("Tile/Tile");
      if (_tile == null)
      {
        Debug.LogError("Unable to load tile.");
      }
    }
    TileScript quad = (TileScript)Instantiate(_tile, new Vector3(0, 0, 0), Quaternion.identity);
    // Places the new tile at the slot for row index rows, one above the top row, so Update makes
    // it fall into place.
    float top = gameManager.BoardBottom + quad.maxHeight * gameManager.rows + quad.maxHeight * 0.1f + quad.maxHeight / 2;
    quad.transform.position = new Vector3(0, top, 0);
    quad.gameObject.layer = LayerMask.NameToLayer("Tile");
    // Set after the position, because UpdateTile keeps the current height and only stores the
    // target.
    quad.x = x;
    quad.y = y;
    // Assigned through the properties so the material colour and text are refreshed.
    quad.hot = false;
    quad.character = character;
    BoxCollider boxCollider = quad.gameObject.GetComponent<BoxCollider>();
    // The collider size comes from the shared service value and has a thin 0.1 depth.
    boxCollider.size = new Vector3((float)GameData.rapidWordSweeperServices.collisionBoxSize, (float)GameData.rapidWordSweeperServices.collisionBoxSize, 0.1f);
    return quad;
  }

  // Update is called once per frame
  void Update()
  {
    // Moves 10 units per second using gameManager's deltaTime and clamps at targetTop; at
    // deltaTime 0.02, a tile 0.1 below its target moves 0.1 rather than 0.2.
    if (targetTop > transform.position.y)
    {
      float moved = transform.position.y + 10 * gameManager.deltaTime;
      if (moved > targetTop)
      {
        moved = targetTop;
      }
      transform.position = new Vector3(transform.position.x, moved, transform.position.z);
    }
    if (targetTop < transform.position.y)
    {
      float moved = transform.position.y - 10 * gameManager.deltaTime;
      if (moved < targetTop)
      {
        moved = targetTop;
      }
      transform.position = new Vector3(transform.position.x, moved, transform.position.z);
    }
    // Spins only while away from the target angle for the current selection state.
    if ((selected == true && rotation != 180) || (selected == false && rotation != 0))
    {
      Vector3 eulerRotation = transform.rotation.eulerAngles;
      float rotationMove = rotationSpeed * gameManager.deltaTime;
      float rotationBefore = rotation;
      // The angle only increases, so deselecting from 180 continues forward through 360 instead of
      // turning back.
      rotation += rotationMove;
      // On passing 360 the angle resets to 0 and rotationBefore drops by 360, so a previous 355
      // becomes -5 and the check below stops the spin at 0.
      if (rotation > 360)
      {
        rotationBefore -= 360;
        rotation = 0;
      }
      UpdateCharacterText();
      if (selected == true && rotation != 180)
      {
        // Snaps to 180 when this step crosses it; at 360 degrees per second and deltaTime 0.02,
        // 175 + 7.2 lands on 180.
        if (rotation >= 180 && rotationBefore < 180)
        {
          rotation = 180;
        }
      }
      else if (selected == false && rotation != 0)
      {
        if (rotation >= 0 && rotationBefore < 0)
        {
          rotation = 0;
        }
      }
      transform.rotation = Quaternion.Euler(eulerRotation.x, rotation, eulerRotation.z);
    }
  }
}
