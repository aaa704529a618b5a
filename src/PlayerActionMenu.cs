/*
 * Every frame, picks which one of four action sub-menus is open by reading the player's
 * _PlayerActionMenu flag and its _PlayerPalatka state, then calling Show or Hide on each sub-menu.
 * When the flag is off, all four are hidden. When _InPalatka is false, only the outside menu
 * shows. When _InPalatka is true, the fishing menu shows while _Rybalka is set, the kitchen menu
 * while _Gorelka is set, and the _PAM_P menu otherwise. Each sub-menu only stores the flag and
 * animates itself in its own Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerActionMenu : MonoBehaviour
{

    public Player _Player;

    public bool _IsOpen;

    public PlayerActionMenu_Outside _PAM_O;
    public PlayerActionMenu_Palatka _PAM_P;
    public PlayerActionMenu_Fishing _PAM_F;
    public PlayerActionMenu_Kitchen _PAM_K;

    public Text _QuickButton1_0;
    public Text _QuickButton1_1;
    public Text _QuickButton1_2;
    public Text _QuickButton1_3;

    void Start()
    {
        _Player = FindObjectOfType<Player>();
    }

    void Update()
    {
        _IsOpen = _Player._PlayerActionMenu;

        if (_IsOpen)
        {
            

            if (_Player._InPalatka)
            {

                if (_Player._PlayerPalatka._Rybalka || _Player._PlayerPalatka._Gorelka)
                {
                    if (_Player._PlayerPalatka._Rybalka)
                    {
                        _PAM_O.Hide();
                        _PAM_P.Hide();
                        _PAM_K.Hide();
                        _PAM_F.Show();
                    }
                    // This is checked after the fishing case, so when _Rybalka and _Gorelka are
                    // both set, this block wins and the kitchen menu is the one left shown.
                    if (_Player._PlayerPalatka._Gorelka)
                    {
                        _PAM_O.Hide();
                        _PAM_P.Hide();
                        _PAM_K.Show();
                        _PAM_F.Hide();
                    }
                }

                else
                {
                    _PAM_O.Hide();
                    _PAM_P.Show();
                    _PAM_K.Hide();
                    _PAM_F.Hide();
                }
            }

            else
            {
                _PAM_O.Show();
                _PAM_P.Hide();
                _PAM_K.Hide();
                _PAM_F.Hide();
            }

            _QuickButton1_0.text = ControllSettings._Inventory.ToString();
            _QuickButton1_1.text = ControllSettings._Inventory.ToString();
            _QuickButton1_2.text = ControllSettings._Inventory.ToString();
            _QuickButton1_3.text = ControllSettings._Inventory.ToString();
        }
        else
        {
            _PAM_O.Hide();
            _PAM_P.Hide();
            _PAM_K.Hide();
            _PAM_F.Hide();
        }
    }
}
