/*
 * Options panel that binds a music slider to the playlist volume and an SFX slider to the volume
 * of a MasterAudio bus. Each slider change writes the new volume and calls SetDirty. Every
 * LateUpdate calls Refresh, and RefreshOnDirty copies the current volumes back into the sliders.
 */
using DarkTonic.MasterAudio;
using Torvoto.UI;
using Torvoto.Validations;
using UnityEngine;
using UnityEngine.UI;

public class OptionsView : PanelView
{
	public Slider SliderMusic;
	public Slider SliderSFX;  

	[Tooltip("音效的bus名称，请把所有音效都放在这个bus下")]
	public string SFXBusName = "sfx";
	private GroupBus _sfxBus;

	protected override void Awake()
	{
		base.Awake();
		SliderMusic.onValueChanged.AddListener(OnMusicChanged);
		SliderSFX.onValueChanged.AddListener(OnSFXChanged);

		// The bus is looked up once in Awake, so it must already exist when the panel wakes. If it
		// is missing, the SFX slider changes nothing and is never refreshed.
		_sfxBus = MasterAudio.GrabBusByName(SFXBusName);
		Check.IsTrue(_sfxBus != null, this, string.Format("bus {0} 不存在", SFXBusName));
	}

	protected override void OnValidate()
	{
		base.OnValidate();
		Check.IsTrue(SliderMusic, this, "请设置SliderMusic");
		Check.IsTrue(SliderSFX, this, "请设置SliderSFX");
	}

	protected override void RefreshAlways()
	{
		base.RefreshAlways();
	}

	protected override void RefreshOnDirty()
	{
		base.RefreshOnDirty();
		SliderMusic.value = Game.Ins.PlaylistController.PlaylistVolume;
		
		if (_sfxBus != null) {
			SliderSFX.value = _sfxBus.volume;
		}
	}

    protected override void Start()
    {
        base.Start();
    }

	void LateUpdate() {
        Refresh();
    }

	void OnMusicChanged(float value)
	{
		Game.Ins.PlaylistController.PlaylistVolume = value;
		SetDirty();
	}

	void OnSFXChanged(float value) {
		if (_sfxBus != null) {
			_sfxBus.volume = value;
		}
		
		SetDirty();
	}

}
