using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapManager : MonoBehaviour
{
    public static MapManager get;

    public GameObject Cube_Pref;
    public GameObject Trap_Pref;
    public GameObject Suger_Pref;
    public GameObject SP_Pref;
    public GameObject Big_Pref;
    public GameObject Tip_Pref;

    /// <summary>
    /// The step between tiles along x, and also the side step along z.
    /// </summary>
    public float CubeSize = 10f;

    /// <summary>
    /// One entry per tile: xyz is the centre the character stands on, w the type.
    /// 0:plain, 1:no tile, 2:trap, 3:candy, 4:special, 5:giant
    /// </summary>
    public List<Vector4> MapV4Data = new List<Vector4>();

    #region < Param >

    // Tile 0 lies under the camera's start x (64) less the 4 units it leads the character by.
    private Vector3 BeginPos = new Vector3(60, 0, 0);
    // Side of each of the first tiles: +1 left (+z), -1 right (-z). The tutorial's moves L, R,
    // back, R, L land on tiles 1, 2, 1, 2, 3.
    private int[] GuidDirs = { 0, 1, -1, 1 };
    private int[] GuidCubeIndex = { 1, 2, 1, 2, 3 };
    // Hazards and items start after the tutorial tiles.
    private int FirstHazardIndex = 5;
    // The path is kept this many tiles ahead of the character.
    private int AheadCount = 15;
    // The path never strays more than this many side steps from z = 0, as the camera follows x only.
    private int MaxSide = 3;
    // At least this many tiles between two specials or giants.
    private int SPSpace = 12;

    // Tile colour by scene (0 Halloween, 1 snow, 2 sea).
    private Color[] SceneColors = {
        new Color(255f / 255f, 153f / 255f, 51f / 255f, 1),
        new Color(235f / 255f, 245f / 255f, 255f / 255f, 1),
        new Color(245f / 255f, 222f / 255f, 160f / 255f, 1),
    };

    #endregion

    #region < 私有參數 >

    private int _curIndex;
    private int _bgIndex;
    private int _lastSPIndex;
    private Color _cubeColor = Color.white;
    private GameObject _tip;

    // Parallel to MapV4Data: the tile object, the item on it (or null) and the trap kind.
    private List<GameObject> _cubes = new List<GameObject>();
    private List<GameObject> _items = new List<GameObject>();
    private List<int> _trapTypes = new List<int>();

    #endregion

    void Awake()
    {
        get = this;
    }

    #region < Get.Set >

    public int CurIndex
    {
        get { return _curIndex; }
    }

    public int BgIndex
    {
        get { return _bgIndex; }
    }

    #endregion

    #region < 地圖生成 >

    /// <summary>
    /// Clears the old path, lays a new one for the current scene and returns tile 0's centre.
    /// </summary>
    public Vector3 InitAndGetBeginPos()
    {
        ClearMap();
        _bgIndex = GameDataManager.gameParam.curSenceIndex;
        _cubeColor = SceneColors[_bgIndex];
        _lastSPIndex = 0;

        for (int i = 0; i < GuidDirs.Length; i++)
        {
            AddCube(GuidDirs[i], true, false);
        }
        Grow(false);
        return MapV4Data[0];
    }

    private void ClearMap()
    {
        HideCubeTip();
        // Destroy waits until frame end, so childCount stays fixed. This also takes tiles still
        // sinking after a flight.
        Transform content = GameManager.get.MapCountent.transform;
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).DOKill();
            Destroy(content.GetChild(i).gameObject);
        }
        MapV4Data.Clear();
        _cubes.Clear();
        _items.Clear();
        _trapTypes.Clear();
        _curIndex = 0;
    }

    private void Grow(bool isRise)
    {
        while (MapV4Data.Count <= _curIndex + AheadCount)
        {
            float z = MapV4Data[MapV4Data.Count - 1].z;
            int dir = Random.Range(0, 2) == 0 ? 1 : -1;
            // Near the edge the path turns back.
            if (z >= MaxSide * CubeSize)
            {
                dir = -1;
            }
            if (z <= -MaxSide * CubeSize)
            {
                dir = 1;
            }
            AddCube(dir, false, isRise);
        }
    }

    /// <summary>
    /// Adds one tile a step forward and a step to dir's side of the last one. New tiles ahead
    /// rise into place.
    /// </summary>
    private void AddCube(int dir, bool isPlain, bool isRise)
    {
        int index = MapV4Data.Count;
        Vector3 P = BeginPos;
        if (index > 0)
        {
            P = MapV4Data[index - 1];
            P.x += CubeSize;
            P.z += dir * CubeSize;
        }
        int type = isPlain ? 0 : RandomType(index);
        MapV4Data.Add(new Vector4(P.x, P.y, P.z, type));

        GameObject cube = Instantiate(Cube_Pref, P, Quaternion.identity, GameManager.get.MapCountent.transform);
        cube.GetComponent<MeshRenderer>().material.color = _cubeColor;

        GameObject item = null;
        switch (type)
        {
            case 2:
                item = Instantiate(Trap_Pref, cube.transform);
                break;
            case 3:
                item = Instantiate(Suger_Pref, cube.transform);
                break;
            case 4:
                item = Instantiate(SP_Pref, cube.transform);
                break;
            case 5:
                item = Instantiate(Big_Pref, cube.transform);
                break;
        }
        // Kind 0 throws back one tile, kind 1 two; the stronger trap is drawn larger.
        int trapType = type == 2 ? Random.Range(0, 2) : 0;
        if (trapType == 1)
        {
            item.transform.localScale = item.transform.localScale * 1.3f;
        }
        _cubes.Add(cube);
        _items.Add(item);
        _trapTypes.Add(trapType);

        if (isRise)
        {
            cube.transform.position = new Vector3(P.x, P.y - 30, P.z);
            cube.transform.DOMoveY(P.y, 0.3f).SetEase(Ease.OutBack);
        }
    }

    private int RandomType(int index)
    {
        if (index < FirstHazardIndex)
        {
            return 0;
        }
        int r = Random.Range(0, 100);
        // A trap needs the two tiles before it free of traps, so its bounce lands on no trap.
        if (r < 14 && MapV4Data[index - 1].w != 2 && MapV4Data[index - 2].w != 2)
        {
            return 2;
        }
        if (r < 40)
        {
            return 3;
        }
        if (r < 45 && index - _lastSPIndex > SPSpace)
        {
            _lastSPIndex = index;
            return Random.Range(0, 100) < 60 ? 4 : 5;
        }
        return 0;
    }

    #endregion

    #region < 移動 >

    /// <summary>
    /// L/R go onto the next tile when it lies that side, else to the spot beside the path (type
    /// 1, CurIndex kept). W goes back step tiles; before tile 0 it is type 1.
    /// </summary>
    public Vector4 GoNextAndGetType(string RLW, int step)
    {
        Vector4 cur = MapV4Data[_curIndex];
        if (RLW == "L" || RLW == "R")
        {
            int dir = RLW == "L" ? 1 : -1;
            Vector4 next = MapV4Data[_curIndex + 1];
            if ((next.z - cur.z) * dir > 0)
            {
                MoveTo(_curIndex + 1);
                return next;
            }
            return new Vector4(cur.x + CubeSize, cur.y, cur.z + dir * CubeSize, 1);
        }

        if (_curIndex - step < 0)
        {
            return new Vector4(cur.x - CubeSize, cur.y, cur.z, 1);
        }
        MoveTo(_curIndex - step);
        return MapV4Data[_curIndex];
    }

    private void MoveTo(int index)
    {
        _curIndex = index;
        // The run's distance is the furthest tile reached.
        if (_curIndex > GameDataManager.gameParam.curDis)
        {
            GameDataManager.gameParam.curDis = _curIndex;
        }
        Grow(true);
    }

    /// <summary>
    /// Lays the flight's stretch again as a zigzag of plain tiles, so the landing tile lies
    /// straight ahead in x, and returns how many tiles the flight crosses.
    /// </summary>
    public float FlyReady()
    {
        int count = Random.Range(5, 9) * 2;

        // The old tiles ahead sink away.
        for (int i = _cubes.Count - 1; i > _curIndex; i--)
        {
            GameObject cube = _cubes[i];
            cube.transform.DOKill();
            cube.transform.DOMoveY(-60, 0.4f).OnComplete(() =>
            {
                Destroy(cube);
            });
            MapV4Data.RemoveAt(i);
            _cubes.RemoveAt(i);
            _items.RemoveAt(i);
            _trapTypes.RemoveAt(i);
        }

        // An even count of alternating sides ends at the same z; it starts towards the middle.
        int dir = MapV4Data[_curIndex].z > 0 ? -1 : 1;
        for (int i = 0; i < count; i++)
        {
            AddCube(dir, true, true);
            dir = -dir;
        }
        Grow(true);
        return count;
    }

    public void FlyUpdate()
    {
        MoveTo(_curIndex + 1);
    }

    /// <summary>
    /// The scene-2 revive drops back onto the last tile stood on.
    /// </summary>
    public Vector4 JSQReady()
    {
        return MapV4Data[_curIndex];
    }

    #endregion

    #region < 方塊效果 >

    public int TrapEffect(int index)
    {
        SetPlain(index);
        GameObject trap = _items[index];
        // The trap springs up, then sinks into the tile.
        trap.transform.DOScaleY(trap.transform.localScale.y * 1.8f, 0.1f).SetLoops(2, LoopType.Yoyo);
        trap.transform.DOScale(0, 0.3f).SetDelay(0.5f).OnComplete(() =>
        {
            Destroy(trap);
        });
        return _trapTypes[index];
    }

    public void CubeClear(int index)
    {
        // Only candy is taken here; a trap under a giant is left for TrapDestory.
        if (MapV4Data[index].w != 3)
        {
            return;
        }
        SetPlain(index);
        Destroy(_items[index]);
    }

    public void SugerEffect(int index)
    {
        _cubes[index].transform.DOMoveY(MapV4Data[index].y - 2, 0.08f).SetLoops(2, LoopType.Yoyo);
    }

    public void TrapDestory(int index)
    {
        SetPlain(index);
        GameObject trap = _items[index];
        trap.transform.DOScaleY(0, 0.15f).OnComplete(() =>
        {
            Destroy(trap);
        });
        _cubes[index].transform.DOMoveY(MapV4Data[index].y - 4, 0.1f).SetLoops(2, LoopType.Yoyo);
    }

    public void SPEffect(int index, Transform target)
    {
        SetPlain(index);
        GameObject item = _items[index];
        item.transform.DOJump(target.position, 6, 1, 0.25f);
        item.transform.DOScale(0, 0.25f).OnComplete(() =>
        {
            Destroy(item);
        });
    }

    private void SetPlain(int index)
    {
        Vector4 V = MapV4Data[index];
        V.w = 0;
        MapV4Data[index] = V;
    }

    public void ChangeColor(float time)
    {
        _cubeColor = SceneColors[GameDataManager.gameParam.curSenceIndex];
        for (int i = 0; i < _cubes.Count; i++)
        {
            _cubes[i].GetComponent<MeshRenderer>().material.DOColor(_cubeColor, time);
        }
    }

    #endregion

    #region < 教學提示 >

    public void ShowCubeTip(int step)
    {
        if (_tip == null)
        {
            _tip = Instantiate(Tip_Pref, transform);
        }
        Vector3 P = MapV4Data[GuidCubeIndex[step]];
        P.y += 12;
        _tip.transform.DOKill();
        _tip.transform.position = P;
        _tip.transform.localScale = Vector3.one;
        _tip.transform.DOScale(1.2f, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    public void HideCubeTip()
    {
        if (_tip == null)
        {
            return;
        }
        _tip.transform.DOKill();
        Destroy(_tip);
        _tip = null;
    }

    #endregion

    #region < 結束 >

    /// <summary>
    /// The run has ended: the path's animations and the tutorial marker stop.
    /// </summary>
    public void Over()
    {
        HideCubeTip();
        for (int i = 0; i < _cubes.Count; i++)
        {
            _cubes[i].transform.DOKill();
            if (_items[i] != null)
            {
                _items[i].transform.DOKill();
            }
        }
    }

    /// <summary>
    /// Play again: the screen goes black, the next run starts under it and the screen clears,
    /// as Click_COVER_PLAY does.
    /// </summary>
    public void RestartReady()
    {
        BlackOut(() =>
        {
            GameManager.get.GameStart();
            GameManager.get.BlackCoverPanel.GetComponent<Image>().DOFade(0f, 0.6f).SetDelay(0.15f).OnComplete(() =>
            {
                GameManager.get.BlackCoverPanel.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Home or character buttons: the screen goes black, the path is cleared, and the cover's
    /// own fade brings the screen back.
    /// </summary>
    public void ReturnCover(bool isSelect)
    {
        BlackOut(() =>
        {
            ClearMap();
            if (isSelect)
            {
                GameManager.get.ShowSelect(false);
            }
            else
            {
                GameManager.get.ShowCover();
            }
        });
    }

    private void BlackOut(TweenCallback action)
    {
        GameObject black = GameManager.get.BlackCoverPanel;
        black.SetActive(true);
        black.transform.SetAsLastSibling();
        black.GetComponent<Image>().DOFade(1f, 0.5f).OnComplete(action);
    }

    #endregion
}
