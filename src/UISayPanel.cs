/*
 * Shows an NPC dialogue. The first string in the data becomes the spoken line, and each later
 * string fills an option row under the option grid. Existing rows are reused before new ones are
 * instantiated from the template. Show also plays the NPC's talk audio and increments the player's
 * communication counter once. ReleaseCommunication undoes that increment when the panel closes
 * through the close button or an option click. OnDisable clears only the audio flag, so the next
 * showing can play audio again.
 */
using UnityEngine;

public class UISayPanel : UITalkBase
{
    public UILabel mDialogContent;
    public UIMainGeneralItem mOptionTempItem;
	public UIGrid mOptionTable;
    UIPlayTween mTweener;
    /// <summary>
    /// Set by PlayTalkerAudio and cleared in OnDisable, so repeated Show calls during one
    /// activation play the talk audio at most once.
    /// </summary>
    bool _mTalkerAudioPlayed = false;
    /// <summary>
    /// Pairs the single increment in Show with a single decrement in ReleaseCommunication, so
    /// repeated Show calls do not keep raising the counter.
    /// </summary>
    bool _mCommunicationCounted = false;

    protected override void OnDisable()
    {
        SetMeshCameraActive(false);
        UIManager.Instance.mUIMain.DialogHide(false);
        base.OnDisable();
        _mTalkerAudioPlayed = false;
    }

	public void Show( UISayPanelData data )
	{
		int i = 0;
		int count = mOptionTable.transform.childCount;
		// Hides every row first, so rows left over from a longer earlier option list stay hidden.
		for(; i < count; ){
			mOptionTable.transform.GetChild( i ++ ).gameObject.SetActive( false );
		}

		i = 0;

		if( data != null && data.texts.Length > 0 )
		{
			// j walks the texts and i walks the reused rows. For three texts, text 0 goes to the
			// label, and texts 1 and 2 use rows 0 and 1, named item_1 and item_2, which
			// OnClickEvent parses back into option numbers.
			for( int j = 0; j < data.texts.Length; j ++ )
			{
				if( j == 0 ){
					mDialogContent.text = data.texts[j];
				}else{
					UIMainGeneralItem item = null;
					if( i < count ){
						item = mOptionTable.transform.GetChild( i ++ ).GetComponent<UIMainGeneralItem>();
						item.gameObject.SetActive( true );
						item.name = string.Format("item_{0}", j);
					}else{
						item = UIBase.Instantiate(mOptionTempItem.gameObject , mOptionTable.transform , string.Format("item_{0}", j)).GetComponent<UIMainGeneralItem>();
					}

					item.mDes.text = data.texts[j];
				}
			}
		}

		
        if (mTweener == null)
        {
            mTweener = GetComponent<UIPlayTween>();
        }
        // The opening tween runs only when the panel is not yet self-active.
        if (!gameObject.activeSelf)
        {
            mTweener.Play(true);
        }

		// Re-lays out the grid after rows were shown, hidden or added.
		mOptionTable.Reposition();

        ShowNpc();
        PlayTalkerAudio(mOldNpcTemplateId);
        LoadSignObj(mOldNpcTemplateId);

        if (!_mCommunicationCounted)
        {
            Player.me.communication++;
            _mCommunicationCounted = true;
        }
	}

    private void PlayTalkerAudio(int npcTempId)
    {
        if (!_mTalkerAudioPlayed)
        {
            SfxInstance sfx = null;

            NpcTemplate npcTemp = NpcSetting.LoadNpcTemplateData(npcTempId);
            if (npcTemp != null && !string.IsNullOrEmpty(npcTemp.talkAudioResName))
            {
                SfxDesc sfxDesc = new SfxDesc();
                sfxDesc.maxPlayCnt = 1;
                sfxDesc.playEventIfNotLoad = true;
                sfxDesc.spatialBlend = 0;
                sfxDesc.volume = 1;

                sfx = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CreateSfxInst(TalkABName, npcTemp.talkAudioResName, 
                    sfxDesc, eAssetLoadQueue.Front);
                sfx.Play(false, "AudioSrc");
            }

            SetCurTalkAudio(sfx);

            _mTalkerAudioPlayed = true;
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Buttons carry their action in the name; item_2 splits into "item" and "2" and selects
        // option 2.
        string[] ss = obj.name.Split('_');
        switch (ss[0])
        {
            case "btnClose":
                this.gameObject.SetActive(false);
                ReleaseCommunication();
                break;
            case "item":
                int index = 0;
                if (int.TryParse(ss[1], out index))
                    OnClickOptions(index);
                break;
        }
    }	
    void OnClickOptions( int index )
	{
		// Option names are 1-based because text 0 is the dialogue line, so item_1 answers question
		// index 0.
		Debug.Log("OnClickOptions : " + (index - 1));
        Player.me.AnswerQuestion(index - 1);
        this.gameObject.SetActive(false);
        // Balances the increment made in Show; closing by btnClose does the same.
        ReleaseCommunication();
    }

    void ReleaseCommunication()
    {
        if (_mCommunicationCounted)
        {
            Player.me.communication--;
            _mCommunicationCounted = false;
        }
    }

}
