/*
 * Builds a level from the letters in a text asset, placing one prefab per grid cell, and rebuilds
 * it when R is pressed. readTextFile first gets rows and columns from getMapSize, then walks the
 * letters row by row, instantiating each object and recording it in Map. clearMap later destroys
 * everything recorded there. The 'P' cell also creates the player through SpawnPlayer. size must
 * stay matched to Map, since clearMap loops over size rather than over the array's own bounds.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public string mapName;

    public Transform StaticWallTransform;
    public Transform MovableWallTransform;
    public Transform SpawnTransform;
    public Transform ExitTransform;
    public Transform PlayerTransform;
    public Transform CoinTransform;
    public Transform TreeTransform;
    public Transform ChestTransform;
    public Transform TrapTransform;
    public Transform DelayedTrapTransform;

    /// <summary>
    /// Source of the layout; each letter is one cell, read left to right and top to bottom.
    /// </summary>
    public TextAsset mapp;
    /// <summary>
    /// Position of the top-left cell; rows step downward and columns step rightward from here.
    /// </summary>
    public GameObject MapOrigin;
    /// <summary>
    /// Distance between neighbouring cells in world units.
    /// </summary>
    public float margin;

    /// <summary>
    /// Indexed [row, column]; holds the object placed in each cell so clearMap can remove them.
    /// </summary>
    private GameObject[,] Map;
    private GameObject Player;
    /// <summary>
    /// x is the row count and y the column count, as getMapSize sets them.
    /// </summary>
    private Vector2Int size;

    // Start is called before the first frame update
    void Start()
    {
        Map = readTextFile("Assets/Maps/" + mapName + ".txt");
    }

    // Update is called once per frame
    void Update()
    {
        // LevelManager also reacts to R by resetting its counters, so one key press both rebuilds
        // the level and clears the tallies. The old player is destroyed here because readTextFile
        // spawns a fresh one at the 'P' cell.
        if (Input.GetKeyDown(KeyCode.R))
        {
            clearMap();
            Destroy(Player);
            Map = readTextFile("Assets/Maps/" + mapName + ".txt");
        }
    }

    GameObject[,] readTextFile(string file_path)
    {
        size = getMapSize();

        GameObject[,] Map = new GameObject[size.x, size.y];

        float originX = MapOrigin.transform.position.x;
        float originY = MapOrigin.transform.position.y;
        float positionX = 0.0f;
        float positionY = 0.0f;
        Transform currentTransform = null;


        // Everything but letters is dropped, so line breaks, carriage returns, spaces and digits
        // in the file are ignored, and the remaining letters form one flat row-major string.
        string text = System.Text.RegularExpressions.Regex.Replace(mapp.text, "[^a-zA-Z]+", string.Empty);

        for (int i = 0; i < size.x; i++) // x
        {
            for (int j = 0; j < size.y; j++) // y
            {
                // Example: with origin (0, 0) and margin 1, row 2, column 3 lands at (3, -2).
                positionX = originX + (j * margin);
                positionY = originY - (i * margin);

                // Flat index of row i, column j; with 3 columns, row 2, column 1 reads text[7].
                // Letters are case-sensitive: 'C' is a coin but 'c' a chest, and 'D' a trap but
                // 'd' a delayed trap.
                switch (text[i * size.y + j])
                {
                    case 'S':
                        currentTransform = Instantiate(StaticWallTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "StaticWall_[" + positionX + "," + positionY + "]";
                        break;
                    case 'M':
                        currentTransform = Instantiate(MovableWallTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "MovableWallSpawn_[" + positionX + "," + positionY + "]";
                        break;
                    case 'V':
                        break;
                    // Only the spawn marker is recorded in Map; the player itself is tracked in
                    // Player.
                    case 'P':
                        currentTransform = Instantiate(SpawnTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "PlayerSpawn[" + positionX + "," + positionY + "]";
                        SpawnPlayer(positionX, positionY);
                        break;
                    case 'E':
                        currentTransform = Instantiate(ExitTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "Exit_[" + positionX + "," + positionY + "]";
                        break;
                    case 'C':
                        currentTransform = Instantiate(CoinTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "Coin_[" + positionX + "," + positionY + "]";
                        break;
                    case 'T':
                        currentTransform = Instantiate(TreeTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "Tree_[" + positionX + "," + positionY + "]";
                        break;
                    case 'c':
                        currentTransform = Instantiate(ChestTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "Chest_[" + positionX + "," + positionY + "]";
                        break;
                    case 'D':
                        currentTransform = Instantiate(TrapTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "Trap_[" + positionX + "," + positionY + "]";
                        break;
                    case 'd':
                        currentTransform = Instantiate(DelayedTrapTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
                        currentTransform.name = "TrapDelayed_[" + positionX + "," + positionY + "]";
                        break;
                    default:
                        break;
                }

                // currentTransform is not reset between cells, so a 'V' or unmatched letter after
                // a placed cell records that same earlier object again, while cells before the
                // first placement stay null.
                if (currentTransform != null)
                {
                    Map[i, j] = currentTransform.gameObject;
                }

            }
        }


        return Map;
    }

    /// <summary>
    /// Rows are the count of newlines + 1, less a newline that ends the text; columns come from the
    /// index of the first newline.
    /// </summary>
    Vector2Int getMapSize()
    {
        int firstLine = 0;
        int y = 0;
        int x = 0;
        for (int i = 0; i < mapp.text.Length; i++)
        {
            if (mapp.text[i] == '\n')
            {
                // A newline that is the text's last character is not counted as a row break, so
                // "SS\nSS\n" gives 2 rows, not 3.
                if (i < mapp.text.Length - 1)
                {
                    x++;
                }
                if (firstLine == 0)
                {
                    // Example: "SSS\r\n" puts the first '\n' at 4 and "SSS\n" at 3, both giving 3
                    // columns.
                    y = mapp.text[i - 1] == '\r' ? i - 1 : i;
                    firstLine++;
                }
            }
        }
        // Adding 1 turns the count of row breaks into a count of rows.
        return new Vector2Int(x + 1, y);
    }

    /// <summary>
    /// Relies on size and Map still describing the last build, so it must run before readTextFile
    /// overwrites them.
    /// </summary>
    void clearMap()
    {
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                Destroy(Map[i, j]);
            }
        }
    }

    void SpawnPlayer(float positionX, float positionY)
    {
        Transform playerInstance = Instantiate(PlayerTransform, new Vector3(positionX, positionY, 0), Quaternion.identity);
        // Coin, Chest, Exit and both trap types recognise the player by this exact name.
        playerInstance.name = "Player";
        Player = playerInstance.gameObject;
    }
}
