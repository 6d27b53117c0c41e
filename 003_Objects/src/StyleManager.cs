/*
 * Singleton that applies styles from a StyleData asset to UI graphics through four StyleHandler
 * slots by index: 0 base or custom, 1 image, 2 text, 3 outlined text. StyleAll walks a list; in
 * the Map category it picks the handler by target, runs the map step and styles, while other
 * categories go through Style. Style repeats the handler choice once per non-null entry in the
 * graphic's Handlers list. GetStyle maps a category and rank to one StyleData field, and the map
 * helpers filter invalid input before passing graphics on one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using static StyleData;
using Image = UnityEngine.UI.Image;

public class StyleManager : Singleton<StyleManager> {

	#region Private
	/// <summary>
	/// Source of every style value returned by GetStyle.
	/// </summary>
	[SerializeField] private StyleData styleData;
	/// <summary>
	/// Indexed by position, so the inspector array needs at least four entries in the order base,
	/// image, text, outlined text; a missing slot throws IndexOutOfRangeException when its target
	/// is styled.
	/// </summary>
	[SerializeField] private StyleHandler[] styleHandlers;

	/// <summary>
	/// True as declared, so Start calls Initialize.
	/// </summary>
	private bool initializeOnStart = true;
	#endregion

	#region Unity Methods
	private void Start() {
		if (initializeOnStart == true)
			Initialize();
	}
	#endregion

	#region Public Methods
	public void Initialize() {
	}

	public void StyleAll(List<GraphicStyle> graphics, EStyleCategory category) {
		// A null list is ignored; outside the Map category each element goes to Style, which skips
		// null graphics.
		if (graphics == null)
			return;
		for (int i = 0; i < graphics.Count; i++) {
			GraphicStyle graphic = graphics[i];
			StyleHandler styleHandler;
			if (category == EStyleCategory.Map) {
				// In the Map category, graphics flagged IsMapGraphic are skipped and all others
				// are styled here.
				if (graphic.IsMapGraphic == true)
					continue;
				// Base, Custom, Disabled and any other target fall to handler 0 here, whereas
				// Style skips Disabled outside the Map category.
				switch (graphic.Target) {
					case EGraphicTarget.Image: styleHandler = styleHandlers[1]; break;
					case EGraphicTarget.Text: styleHandler = styleHandlers[2]; break;
					case EGraphicTarget.OutlinedText: styleHandler = styleHandlers[3]; break;
					default: styleHandler = styleHandlers[0]; break;
				}
				// Always passes EMap.Random.
				StyleMapGraphic(map: EMap.Random, graphicStyle: graphic);
				styleHandler.Style(instance: this, graphic: graphic, category: category);
				continue;
			}
			// Non-Map categories are handled by Style.
			Style(graphic, category);
		}
	}

	public void Style(GraphicStyle graphic, EStyleCategory category) {
		if (graphic == null)
			return;
		// The handler depends only on graphic.Target and category, not on the Handlers entry, so a
		// graphic with three non-null entries is styled three times with the same handler.
		for (int i = 0; i < graphic.Handlers.Count; i++) {
			if (graphic.Handlers[i] == null)
				continue;
			
			StyleHandler styleHandler = null;
			// The Map branch mirrors StyleAll: map graphics are skipped, others get the map step
			// and a handler chosen by target.
			if (category == EStyleCategory.Map) {
				if (graphic.IsMapGraphic == true)
					continue;
				switch (graphic.Target) {
					case EGraphicTarget.Image: styleHandler = styleHandlers[1]; break;
					case EGraphicTarget.Text: styleHandler = styleHandlers[2]; break;
					case EGraphicTarget.OutlinedText: styleHandler = styleHandlers[3]; break;
					default: styleHandler = styleHandlers[0]; break;
				}
				StyleMapGraphic(map: EMap.Random, graphicStyle: graphic);
				styleHandler.Style(instance: this, graphic: graphic, category: category);
				continue;
			}
			// Disabled and unlisted targets are skipped; Base and Custom share handler 0.
			switch (graphic.Target) {
				case EGraphicTarget.Disabled: continue;
				case EGraphicTarget.Base:
				case EGraphicTarget.Custom:
					styleHandler = styleHandlers[0];
					break;
				case EGraphicTarget.Image:
					styleHandler = styleHandlers[1];
					break;
				case EGraphicTarget.Text:
					styleHandler = styleHandlers[2];
					break;
				case EGraphicTarget.OutlinedText:
					styleHandler = styleHandlers[3];
					break;
				default: continue;
			}
			styleHandler.Style(instance: this, graphic: graphic, category: category);
		}
	}
	public Style GetStyle(EStyleCategory category, EStyleType styleType) {
		// Stays default when no branch matches, for example category Map, which has no branch
		// here.
		Style style = default;
		// Each category reads four StyleData fields named after it, one per rank; for example
		// Popup with Tertiary returns styleData.PopupGraphics_Tertiary.
		if (category == EStyleCategory.Basic) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.BasicGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.BasicGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.BasicGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.BasicGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Popup) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.PopupGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.PopupGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.PopupGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.PopupGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.CloseButton) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.CloseButtonGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.CloseButtonGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.CloseButtonGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.CloseButtonGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Background) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.BackgroundGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.BackgroundGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.BackgroundGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.BackgroundGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Highlight) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.HighlightGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.HighlightGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.HighlightGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.HighlightGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.ExtraBg) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.ExtraBgGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.ExtraBgGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.ExtraBgGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.ExtraBgGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.SecondaryButton) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.SecondaryButtonGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.SecondaryButtonGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.SecondaryButtonGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.SecondaryButtonGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Tutorial) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.TutorialGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.TutorialGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.TutorialGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.TutorialGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Tooltip) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.TooltipGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.TooltipGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.TooltipGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.TooltipGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Accent) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.AccentGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.AccentGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.AccentGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.AccentGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.SecondaryAccent) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.SecondaryAccentGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.SecondaryAccentGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.SecondaryAccentGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.SecondaryAccentGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.MapExtra) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.MapExtraGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.MapExtraGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.MapExtraGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.MapExtraGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Special) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.SpecialGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.SpecialGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.SpecialGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.SpecialGraphics_Quaternary; break;
			}
		} else if (category == EStyleCategory.Timer) {
			switch (styleType) {
				case EStyleType.Primary: style = styleData.TimerGraphics_Primary; break;
				case EStyleType.Secondary: style = styleData.TimerGraphics_Secondary; break;
				case EStyleType.Tertiary: style = styleData.TimerGraphics_Tertiary; break;
				case EStyleType.Quaternary: style = styleData.TimerGraphics_Quaternary; break;
			}
		}
		return style;
	}

	private bool TryGetMapStyle(EMap map, out MapStyle mapStyle) {
		mapStyle = null;
		return false;
	}
	#endregion

	#region Private Methods
	#region Map
	/// <summary>
	/// A null list or one IsValidArray rejects is ignored; entries IsNullAndInvalid reports are
	/// skipped and the rest styled with the given map.
	/// </summary>
	private void StyleMapGraphics(EMap map, List<GraphicStyle> graphics) {
		if (graphics == null)
			return;
		if (graphics.IsValidArray() == false)
			return;
		for (int i = 0; i < graphics.Count; i++) {
			GraphicStyle graphicStyle = graphics[i];
			if (graphicStyle.IsNullAndInvalid() == true)
				continue;
			StyleMapGraphic(map, graphicStyle);
		}
	}
	/// <summary>
	/// mapStyle is optional and defaults to null; a graphic IsNullAndInvalid reports returns early.
	/// </summary>
	private void StyleMapGraphic(EMap map, GraphicStyle graphicStyle, MapStyle mapStyle = null) {
		if (graphicStyle.IsNullAndInvalid() == true)
			return;
	}

	/// <summary>
	/// Same filtering as StyleMapGraphics, but with no map argument; each entry goes to
	/// StyleMapSharedGraphic.
	/// </summary>
	private void StyleMapSharedGraphics(List<GraphicStyle> graphics) {
		if (graphics == null)
			return;
		if (graphics.IsValidArray() == false)
			return;
		for (int i = 0; i < graphics.Count; i++) {
			GraphicStyle graphicStyle = graphics[i];
			if (graphicStyle.IsNullAndInvalid() == true)
				continue;
			StyleMapSharedGraphic(graphicStyle);
		}
	}
	/// <summary>
	/// A graphic IsNullAndInvalid reports returns early.
	/// </summary>
	private void StyleMapSharedGraphic(GraphicStyle graphicStyle) {
		if (graphicStyle.IsNullAndInvalid() == true)
			return;
	}
#endregion

	#endregion
}
