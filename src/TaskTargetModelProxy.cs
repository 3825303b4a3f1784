/*
 * Holds per-step display settings for the task target panel and routes them either to a
 * LoadShowModel or to a picture slot. TaskCompleteStep_Fourth and TaskCompleteStep_Fifth keep
 * static asset names, trigger names and transform strings, some of them computed from the player's
 * faction. TaskTargetModelProxy picks one step class through the static stype and exposes its
 * values through private properties. SetInit stores stype before any of those properties is read.
 * A step whose index is not -1 shows a texture in one of the given slots; otherwise its model or
 * models are loaded, with paired values joined by ';'.
 */
using UnityEngine;
using ManyMgrs;

/// <summary>
/// Step four settings: a weapon model chosen by faction. m_isHasTwoModel switches each transform
/// between a single "x,y,z" triple and a ';'-separated pair of triples.
/// </summary>
public class TaskCompleteStep_Fourth
{
	/// <summary>
	/// Read by this class's transform properties, and by TaskTargetModelProxy for stype 4 to decide
	/// whether the second names are appended.
	/// </summary>
	public static bool m_isHasTwoModel = false;
    /// <summary>
    /// -1 sends TaskTargetModelProxy.SetInit down the model path; any other value picks a picture
    /// slot by position.
    /// </summary>
    public static int index = -1;
    public static string resAbPicName = "";
    public static string resPicName = "";
    public static Vector2 picPos = new Vector2(0f, 0f);
    public static Vector2 picwh = new Vector2(0f, 0f);
    public static string resName
    {
        get
        {
			return string.Format("weapon_sc");
        }
    }
    public static string abName
    {
        get
        {
			// Faction 3 gives "actorskeleton/weapons/class3/weapon_sc".
			return string.Format("actorskeleton/weapons/class{0}/weapon_sc", Player.me.GetFactionId ());
		}
    }
    public static string resName_2
    {
        get
        {
			// D3 pads the faction to three digits, so faction 3 gives "weapon_003".
			return string.Format ("weapon_{0:D3}", Player.me.GetFactionId ());
		}
    }
    public static string abName_2
    {
        get
        {
			// Uses resName, lowered, as the last path part, so faction 3 gives
			// "actorskeleton/weapons/class3/weapon_sc".
			return string.Format ("actorskeleton/weapons/class{0}/{1}", Player.me.GetFactionId (), resName.ToLower ());
        }
    }
	static int effectid
	{
		get 
		{
			// Factions 1 to 5 map to 4 to 8; any other faction falls back to 4.
			switch (Player.me.GetFactionId()) {
				case 1:
				return 4;

				case 2:
					return 5;

				case 3:
					return 6;

				case 4:
					return 7;

				case 5:
					return 8;
			}
			return 4;
		}
	}
    public static string effectResName
    {
        get
        {
			// string.Format with an empty format returns an empty string, so both effect names are
			// empty.
			return string.Format("");
        }
    }
    public static string effectAbName
    {
        get
        {
			return string.Format("");
        }
    }

    public static string playtriggername = "";
    public static string playtriggername_2 = "";
    /// <summary>
    /// Each value is an "x,y,z" triple, and in two-model mode it is two zero triples joined by ';'.
    /// Factions outside 1 to 5 get the single triple at the end whatever the flag is.
    /// </summary>
    public static string offset
    {
        get
        {
			switch (Player.me.GetFactionId ()) {
			case 1:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-0.63,-0.24,1.73";
				}

			case 2:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-0.483,0.064,1.43";
				}

			case 3:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-0.63,-0.06,1.43";
				}

			case 4:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-0.337,-0.008,1.222";
				}

			case 5:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-0.868,0.063,2.606";
				}

			}
			return "-0.31,-0.3,1.43";
        }
    }
    public static string scale
    {
        get
        {
			// Only faction 3 scales its single model down, to 0.7. The fallback for other factions
			// returns the two-triple form even when m_isHasTwoModel is false.
			switch (Player.me.GetFactionId ()) {
			case 1:
				if (m_isHasTwoModel) {
					return "1,1,1;1,1,1";
				} else {
					return "1,1,1";
				}

			case 2:
				if (m_isHasTwoModel) {
					return "1,1,1;1,1,1";
				} else {
					return "1,1,1";
				}

			case 3:
				if (m_isHasTwoModel) {
					return "1,1,1;1,1,1";
				} else {
					return "0.7,0.7,0.7";
				}

			case 4:
				if (m_isHasTwoModel) {
					return "1,1,1;1,1,1";
				} else {
					return "1,1,1";
				}

			case 5:
				if (m_isHasTwoModel) {
					return "1,1,1;1,1,1";
				} else {
					return "1,1,1";
				}

			}
			return "1,1,1;1,1,1";
		}
    }

    public static string rotate
    {
        get
        {
			// Each faction has its own Euler triple for the single model; unknown factions get a
			// single zero triple.
			switch (Player.me.GetFactionId ()) {
			case 1:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-87.76,-90,90";
				}

			case 2:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "26,-90,90";
				}

			case 3:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-29,90,-90";
				}

			case 4:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-34,90,-90";
				}

			case 5:
				if (m_isHasTwoModel) {
					return "0,0,0;0,0,0";
				} else {
					return "-23,90,-90";
				}

			}
			return "0,0,0";
		}
    }
    public static string Model2EndAnimationName
    {
        get
        {
            // Step four passes an empty end animation name, and IsHideSecondModel below reports
            // false.
            return "";
        }
    }
    public static bool IsHideSecondModel
    {
        get
        {
            return false;
        }
    }
}

/// <summary>
/// Step five settings: a fixed pair of card models, both played with the "fly" trigger. While
/// resName_2 is non-empty, as initialised, offset, scale and rotate each return the same triple
/// twice, joined by ';'.
/// </summary>
public class TaskCompleteStep_Fifth
{
    public static string resName = "card_gold_Mesh";
    public static string abName = "actorskeleton/card_gold";
    public static string resName_2 = "cardnpc_gold_Mesh";
    public static string abName_2 = "actorskeleton/cardnpc_gold";
    public static string effectAbName = "";
    public static string effectResName = "";
    public static string playtriggername = "fly";
    public static string playtriggername_2 = "fly";
    public static int index = -1;
    public static string resAbPicName = "";
    public static string resPicName = "";
    public static Vector2 picPos = new Vector2(0f, 0f);
    public static Vector2 picwh = new Vector2(0f, 0f);
    public static string offset
    {
        get
        {
            // Keeps the number of triples equal to the number of models: one triple when resName_2
            // is empty, two otherwise.
            if (string.IsNullOrEmpty(resName_2))
            {
                return "-0.8,-1.29,6.56";
            }
            return "-0.8,-1.29,6.56;-0.8,-1.29,6.56";
        }
    }
    public static string scale
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "1,1,1";
            }
            return "1,1,1;1,1,1";
        }
    }

    public static string rotate
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "0,180,0";
            }
            return "0,180,0;0,180,0";
        }
    }
    public static string Model2EndAnimationName
    {
        get
        {
            return "Fly";
        }
    }
    public static bool IsHideSecondModel
    {
        get
        {
            return true;
        }
    }
}

/// <summary>
/// 任务目标展示
/// </summary>
public class TaskTargetModelProxy
{
    /// <summary>
    /// Texture currently held from ResourceManager. OnTexureLoaded sets it, and ReleasePic hands it
    /// back and clears it.
    /// </summary>
    public static Texture resTex = null;
    /// <summary>
    /// Step number from 1 to 5 that selects which TaskCompleteStep class every private property
    /// reads. Any other value makes them return empty or default values, and makes index return -1.
    /// </summary>
    public static int stype;
    /// <summary>
    /// Releases the previous model and hides every picture slot before choosing a path. stype is
    /// stored before index is read because index depends on it.
    /// </summary>
    public static void SetInit(LoadShowModel show, int type, RotateObj obj, GameObject[] list)
    {
        show.ReleaseModel();
        stype = type;
        for (int i = 0; i < list.Length; i++)
        {
            list[i].SetActive(false);
        }
        if (index != -1)
        {
            SetInitPic(type, list);
            return;
        }
        SetInitModel(show, type, obj);
    }
    /// <summary>
    /// Names of the last picture requested, compared with the step's names so the same picture is
    /// not loaded twice.
    /// </summary>
    public static string tempresAbPicName;
    public static string tempresPicName;
    public static UITexture backGroundTex;
    /// <summary>
    /// Uses the slot at position index in list. If index is past the end, no slot matches and
    /// nothing is loaded. For example, index 1 with three slots hides all three and then takes slot
    /// 1's UITexture.
    /// </summary>
    public static void SetInitPic(int type, GameObject[] list)
    {
        backGroundTex = null;
        stype = type;
        for (int i = 0; i < list.Length; i++)
        {
            list[i].SetActive(false);
            if (index == i)
            {
                backGroundTex = list[i].GetComponent<UITexture>();
            }
        }
        if (backGroundTex == null)
        {
            return;
        }
        // If the same asset bundle and picture as the last load are asked for, the texture already
        // on the slot is reused and only the slot is shown again. Both resAbPicName and resPicName
        // are compared.
        if (resAbPicName == tempresAbPicName && resPicName == tempresPicName)
        {
            backGroundTex.gameObject.SetActive(true);
            return;
        }
        // Releases the previous texture under the old stored names before they are overwritten,
        // because Release is called with those stored names.
        ReleasePic();
        tempresAbPicName = resAbPicName;
        tempresPicName = resPicName;
        // If either name is empty, the slot stays hidden, but the names are still recorded. A
        // later call with the same names then takes the early branch above and only shows the
        // slot.
        if (!string.IsNullOrEmpty(tempresAbPicName) && !string.IsNullOrEmpty(tempresPicName))
        {
            ResourceManager<Texture, TextureManager>.GetInstance().Load(tempresAbPicName, resPicName, OnTexureLoaded, null);
        }
    }
    /// <summary>
    /// The stored names are cleared only when a texture was held. Otherwise they stay and still
    /// count in the reuse check.
    /// </summary>
    public static void ReleasePic()
    {
        if (resTex != null)
        {
            ResourceManager<Texture, TextureManager>.GetInstance().Release(tempresAbPicName, tempresPicName, resTex);
            resTex = null;
            tempresAbPicName = string.Empty;
            tempresPicName = string.Empty;
        }
    }
    /// <summary>
    /// Size and position come from picwh and picPos for the stype current when this callback runs.
    /// For example, picwh (256, 128) gives a 256 by 128 widget, and picPos leaves the slot's
    /// existing z unchanged.
    /// </summary>
    static void OnTexureLoaded(Object rObj, string abName, string resName, object arg)
    {
        Texture tex = rObj as Texture;
        if (tex != null)
        {
            resTex = tex;
            if (backGroundTex != null)
            {
                backGroundTex.mainTexture = tex;
                backGroundTex.width = (int)picwh.x;
                backGroundTex.height = (int)picwh.y;
                backGroundTex.transform.localPosition = new Vector3(picPos.x, picPos.y, backGroundTex.transform.localPosition.z);
                backGroundTex.gameObject.SetActive(true);
            }
        }
        else
        {
            ResourceManager<Texture, TextureManager>.GetInstance().Release(tempresAbPicName, tempresPicName, tex);
        }
    }
    /// <summary>
    /// Returns before touching show when the step has no model names; stype 0, for example, gives
    /// an empty resName. Otherwise each ';'-joined value is split into first- and second-model
    /// fields, so stype 5 gives resName card_gold_Mesh and resName2 cardnpc_gold_Mesh.
    /// </summary>
    public static void SetInitModel(LoadShowModel show, int type, RotateObj obj)
    {
        if (string.IsNullOrEmpty(resName) || string.IsNullOrEmpty(abName))
        {
            return;
        }
        show.ClearData();
        string[] nameArray = resName.Split(';');
        show.resName = nameArray[0];
        // The second-model fields are assigned only when a second part exists.
        if (nameArray.Length > 1)
        {
            show.resName2 = nameArray[1];
        }
        string[] abNameArray = abName.Split(';');
        show.abName = abNameArray[0];
        if (abNameArray.Length > 1)
        {
            show.abName2 = abNameArray[1];
        }
        show.effectResName = effectResName;
        show.effectAbName = effectAbName;
        show.offset = offset;
        show.scale = scale;
        show.rotate = rotate;
        show.IsHideSecondModel = IsHideSecondModel;
        show.Model2EndAnimationName = Model2EndAnimationName;
        string[] playArray = playtriggername.Split(';');
        show.playtriggername = playArray[0];
        if (playArray.Length > 1)
            show.playtriggername_2 = playArray[1];
        // Camera and light are set up after every transform and name field has been filled, and
        // before SetModel.
        show.InitCameraAndLight(obj, Vector3.zero);
        show.SetModel();
        // Only stype 4 turns this on.
        show.IsTweenPostion = IsTweenPostion;
    }
    static int index
    {
        // Unknown steps return -1, which sends SetInit down the model path.
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.index;
                case 2:
                    return TaskCompleteStep_Second.index;
                case 3:
                    return TaskCompleteStep_third.index;
                case 4:
                    return TaskCompleteStep_Fourth.index;
                case 5:
                    return TaskCompleteStep_Fifth.index;
                default:
                    return -1;
            }
        }
    }
    static string playtriggername
    {
        get
        {
            // For steps 1, 2, 3 and 5, the second name is appended after ';' only when it is
            // non-empty. Step 4 appends it based on m_isHasTwoModel instead, so with the flag on
            // and both names empty the result is ";".
            switch (stype)
            {
                case 1:
                    if (string.IsNullOrEmpty(TaskCompleteStep_One.playtriggername_2))
                        return TaskCompleteStep_One.playtriggername;
                    else
                        return TaskCompleteStep_One.playtriggername + ";" + TaskCompleteStep_One.playtriggername_2;
                case 2:
                    if (string.IsNullOrEmpty(TaskCompleteStep_Second.playtriggername_2))
                        return TaskCompleteStep_Second.playtriggername;
                    else
                        return TaskCompleteStep_Second.playtriggername + ";" + TaskCompleteStep_Second.playtriggername_2;
                case 3:
                    if (string.IsNullOrEmpty(TaskCompleteStep_third.playtriggername_2))
                        return TaskCompleteStep_third.playtriggername;
                    else
                        return TaskCompleteStep_third.playtriggername + ";" + TaskCompleteStep_third.playtriggername_2;
                case 4:
                    if (TaskCompleteStep_Fourth.m_isHasTwoModel) {
                        return TaskCompleteStep_Fourth.playtriggername + ";" + TaskCompleteStep_Fourth.playtriggername_2;
                    } else {
                        return TaskCompleteStep_Fourth.playtriggername;
                    }
                case 5:
                    if (string.IsNullOrEmpty(TaskCompleteStep_Fifth.playtriggername_2))
                        return TaskCompleteStep_Fifth.playtriggername;
                    else
                        return TaskCompleteStep_Fifth.playtriggername + ";" + TaskCompleteStep_Fifth.playtriggername_2;
                default:
                    return string.Empty;
            }
        }
    }
    static string abName
    {
        // Same joining rule as playtriggername. Stype 4 with faction 2 and the flag off gives
        // "actorskeleton/weapons/class2/weapon_sc".
        get
        {
            switch (stype)
            {
                case 1:
                    if (string.IsNullOrEmpty(TaskCompleteStep_One.abName_2))
                        return TaskCompleteStep_One.abName;
                    else
                        return TaskCompleteStep_One.abName + ";" + TaskCompleteStep_One.abName_2;
                case 2:
                    if (string.IsNullOrEmpty(TaskCompleteStep_Second.abName_2))
                        return TaskCompleteStep_Second.abName;
                    else
                        return TaskCompleteStep_Second.abName + ";" + TaskCompleteStep_Second.abName_2;
                case 3:
                    if (string.IsNullOrEmpty(TaskCompleteStep_third.abName_2))
                        return TaskCompleteStep_third.abName;
                    else
                        return TaskCompleteStep_third.abName + ";" + TaskCompleteStep_third.abName_2;
                case 4:
                    if (TaskCompleteStep_Fourth.m_isHasTwoModel) {
                        return TaskCompleteStep_Fourth.abName + ";" + TaskCompleteStep_Fourth.abName_2;
                    } else {
                        return TaskCompleteStep_Fourth.abName;
                    }
                case 5:
                    if (string.IsNullOrEmpty(TaskCompleteStep_Fifth.abName_2))
                        return TaskCompleteStep_Fifth.abName;
                    else
                        return TaskCompleteStep_Fifth.abName + ";" + TaskCompleteStep_Fifth.abName_2;
                default:
                    return string.Empty;
            }
        }
    }
    static string resName
    {
        // Same joining rule. Stype 4 with faction 2 and the flag on gives "weapon_sc;weapon_002".
        get
        {
            switch (stype)
            {
                case 1:
                    if (string.IsNullOrEmpty(TaskCompleteStep_One.resName_2))
                        return TaskCompleteStep_One.resName;
                    else
                        return TaskCompleteStep_One.resName + ";" + TaskCompleteStep_One.resName_2;
                case 2:
                    if (string.IsNullOrEmpty(TaskCompleteStep_Second.resName_2))
                        return TaskCompleteStep_Second.resName;
                    else
                        return TaskCompleteStep_Second.resName + ";" + TaskCompleteStep_Second.resName_2;
                case 3:
                    if (string.IsNullOrEmpty(TaskCompleteStep_third.resName_2))
                        return TaskCompleteStep_third.resName;
                    else
                        return TaskCompleteStep_third.resName + ";" + TaskCompleteStep_third.resName_2;
                case 4:
                    if (TaskCompleteStep_Fourth.m_isHasTwoModel) {
                        return TaskCompleteStep_Fourth.resName + ";" + TaskCompleteStep_Fourth.resName_2;
                    } else {
                        return TaskCompleteStep_Fourth.resName;
                    }
                case 5:
                    if (string.IsNullOrEmpty(TaskCompleteStep_Fifth.resName_2))
                        return TaskCompleteStep_Fifth.resName;
                    else
                        return TaskCompleteStep_Fifth.resName + ";" + TaskCompleteStep_Fifth.resName_2;
                default:
                    return string.Empty;
            }
        }
    }
    static string effectAbName
    {
        // This and the properties below pass the selected step's value through unchanged.
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.effectAbName;
                case 2:
                    return TaskCompleteStep_Second.effectAbName;
                case 3:
                    return TaskCompleteStep_third.effectAbName;
                case 4:
                    return TaskCompleteStep_Fourth.effectAbName;
                case 5:
                    return TaskCompleteStep_Fifth.effectAbName;
                default:
                    return string.Empty;
            }
        }
    }
    static string effectResName
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.effectResName;
                case 2:
                    return TaskCompleteStep_Second.effectResName;
                case 3:
                    return TaskCompleteStep_third.effectResName;
                case 4:
                    return TaskCompleteStep_Fourth.effectResName;
                case 5:
                    return TaskCompleteStep_Fifth.effectResName;
                default:
                    return string.Empty;
            }
        }
    }
    static string offset
    {
        // Unknown steps fall back to a zero offset, a unit scale and a zero rotation, each a
        // single triple.
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.offset;
                case 2:
                    return TaskCompleteStep_Second.offset;
                case 3:
                    return TaskCompleteStep_third.offset;
                case 4:
                    return TaskCompleteStep_Fourth.offset;
                case 5:
                    return TaskCompleteStep_Fifth.offset;
                default:
                    return "0,0,0";
            }
        }
    }
    static string scale
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.scale;
                case 2:
                    return TaskCompleteStep_Second.scale;
                case 3:
                    return TaskCompleteStep_third.scale;
                case 4:
                    return TaskCompleteStep_Fourth.scale;
                case 5:
                    return TaskCompleteStep_Fifth.scale;
                default:
                    return "1,1,1";
            }
        }
    }
    static string rotate
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.rotate;
                case 2:
                    return TaskCompleteStep_Second.rotate;
                case 3:
                    return TaskCompleteStep_third.rotate;
                case 4:
                    return TaskCompleteStep_Fourth.rotate;
                case 5:
                    return TaskCompleteStep_Fifth.rotate;
                default:
                    return "0,0,0";
            }
        }
    }
    static bool IsTweenPostion
    {
        get
        {
            switch (stype)
            {
                case 4:
                    return true;
                default:
                    return false;
            }
        }
    }
    static string resPicName
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.resPicName;
                case 2:
                    return TaskCompleteStep_Second.resPicName;
                case 3:
                    return TaskCompleteStep_third.resPicName;
                case 4:
                    return TaskCompleteStep_Fourth.resPicName;
                case 5:
                    return TaskCompleteStep_Fifth.resPicName;
                default:
                    return string.Empty;
            }
        }
    }
    static string resAbPicName
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.resAbPicName;
                case 2:
                    return TaskCompleteStep_Second.resAbPicName;
                case 3:
                    return TaskCompleteStep_third.resAbPicName;
                case 4:
                    return TaskCompleteStep_Fourth.resAbPicName;
                case 5:
                    return TaskCompleteStep_Fifth.resAbPicName;
                default:
                    return string.Empty;
            }
        }
    }
    static Vector2 picwh
    {
        // Both picture vectors default to zero for unknown steps.
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.picwh;
                case 2:
                    return TaskCompleteStep_Second.picwh;
                case 3:
                    return TaskCompleteStep_third.picwh;
                case 4:
                    return TaskCompleteStep_Fourth.picwh;
                case 5:
                    return TaskCompleteStep_Fifth.picwh;
                default:
                    return Vector2.zero;
            }
        }
    }
    static Vector2 picPos
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.picPos;
                case 2:
                    return TaskCompleteStep_Second.picPos;
                case 3:
                    return TaskCompleteStep_third.picPos;
                case 4:
                    return TaskCompleteStep_Fourth.picPos;
                case 5:
                    return TaskCompleteStep_Fifth.picPos;
                default:
                    return Vector2.zero;
            }
        }
    }
    static bool IsHideSecondModel
    {
        // Unknown steps report true.
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.IsHideSecondModel;
                case 2:
                    return TaskCompleteStep_Second.IsHideSecondModel;
                case 3:
                    return TaskCompleteStep_third.IsHideSecondModel;
                case 4:
                    return TaskCompleteStep_Fourth.IsHideSecondModel;
                case 5:
                    return TaskCompleteStep_Fifth.IsHideSecondModel;
                default:
                    return true;

            }
        }
    }
    static string Model2EndAnimationName
    {
        get
        {
            switch (stype)
            {
                case 1:
                    return TaskCompleteStep_One.Model2EndAnimationName;
                case 2:
                    return TaskCompleteStep_Second.Model2EndAnimationName;
                case 3:
                    return TaskCompleteStep_third.Model2EndAnimationName;
                case 4:
                    return TaskCompleteStep_Fourth.Model2EndAnimationName;
                case 5:
                    return TaskCompleteStep_Fifth.Model2EndAnimationName;
                default:
                    return "";
            }
        }
    }
}
