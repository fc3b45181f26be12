#pragma warning disable 1591

namespace PriteVel.Droid {
	
	
	public partial class Resource {
		
		public partial class Mipmap {
			
			private Mipmap() {
			}
		}
		
		public partial class String {
			
			public const int abc_action_bar_home_description = 2131558400;
			
			public const int abc_action_bar_up_description = 2131558401;
			
			public const int abc_action_menu_overflow_description = 2131558402;
			
			public const int abc_action_mode_done = 2131558403;
			
			public const int abc_activitychooserview_choose_application = 2131558405;
			
			public const int abc_activity_chooser_view_see_all = 2131558404;
			
			public const int abc_capital_off = 2131558406;
			
			public const int abc_capital_on = 2131558407;
			
			public const int abc_font_family_body_1_material = 2131558408;
			
			public const int abc_font_family_body_2_material = 2131558409;
			
			public const int abc_font_family_button_material = 2131558410;
			
			public const int abc_font_family_caption_material = 2131558411;
			
			public const int abc_font_family_display_1_material = 2131558412;
			
			public const int abc_font_family_display_2_material = 2131558413;
			
			public const int abc_font_family_display_3_material = 2131558414;
			
			public const int abc_font_family_display_4_material = 2131558415;
			
			public const int abc_font_family_headline_material = 2131558416;
			
			public const int abc_font_family_menu_material = 2131558417;
			
			public const int abc_font_family_subhead_material = 2131558418;
			
			public const int abc_font_family_title_material = 2131558419;
			
			public const int abc_menu_alt_shortcut_label = 2131558420;
			
			public const int abc_menu_ctrl_shortcut_label = 2131558421;
			
			public const int abc_menu_delete_shortcut_label = 2131558422;
			
			public const int abc_menu_enter_shortcut_label = 2131558423;
			
			public const int abc_menu_function_shortcut_label = 2131558424;
			
			public const int abc_menu_meta_shortcut_label = 2131558425;
			
			public const int abc_menu_shift_shortcut_label = 2131558426;
			
			public const int abc_menu_space_shortcut_label = 2131558427;
			
			public const int abc_menu_sym_shortcut_label = 2131558428;
			
			public const int abc_prepend_shortcut_label = 2131558429;
			
			public const int abc_searchview_description_clear = 2131558431;
			
			public const int abc_searchview_description_query = 2131558432;
			
			public const int abc_searchview_description_search = 2131558433;
			
			public const int abc_searchview_description_submit = 2131558434;
			
			public const int abc_searchview_description_voice = 2131558435;
			
			public const int abc_search_hint = 2131558430;
			
			public const int abc_shareactionprovider_share_with = 2131558436;
			
			public const int abc_shareactionprovider_share_with_application = 2131558437;
			
			public const int abc_toolbar_collapse_description = 2131558438;
			
			public const int appbar_scrolling_view_behavior = 2131558439;
			
			public const int bottom_sheet_behavior = 2131558440;
			
			public const int character_counter_content_description = 2131558441;
			
			public const int character_counter_pattern = 2131558442;
			
			public const int common_google_play_services_unknown_issue = 2131558443;
			
			public const int exo_controls_fastforward_description = 2131558444;
			
			public const int exo_controls_fullscreen_description = 2131558445;
			
			public const int exo_controls_next_description = 2131558446;
			
			public const int exo_controls_pause_description = 2131558447;
			
			public const int exo_controls_play_description = 2131558448;
			
			public const int exo_controls_previous_description = 2131558449;
			
			public const int exo_controls_repeat_all_description = 2131558450;
			
			public const int exo_controls_repeat_off_description = 2131558451;
			
			public const int exo_controls_repeat_one_description = 2131558452;
			
			public const int exo_controls_rewind_description = 2131558453;
			
			public const int exo_controls_shuffle_description = 2131558454;
			
			public const int exo_controls_stop_description = 2131558455;
			
			public const int exo_download_completed = 2131558456;
			
			public const int exo_download_description = 2131558457;
			
			public const int exo_download_downloading = 2131558458;
			
			public const int exo_download_failed = 2131558459;
			
			public const int exo_download_notification_channel_name = 2131558460;
			
			public const int exo_download_removing = 2131558461;
			
			public const int exo_item_list = 2131558462;
			
			public const int exo_media_action_repeat_all_description = 2131558463;
			
			public const int exo_media_action_repeat_off_description = 2131558464;
			
			public const int exo_media_action_repeat_one_description = 2131558465;
			
			public const int exo_track_bitrate = 2131558466;
			
			public const int exo_track_mono = 2131558467;
			
			public const int exo_track_resolution = 2131558468;
			
			public const int exo_track_selection_auto = 2131558469;
			
			public const int exo_track_selection_none = 2131558470;
			
			public const int exo_track_selection_title_audio = 2131558471;
			
			public const int exo_track_selection_title_text = 2131558472;
			
			public const int exo_track_selection_title_video = 2131558473;
			
			public const int exo_track_stereo = 2131558474;
			
			public const int exo_track_surround = 2131558475;
			
			public const int exo_track_surround_5_point_1 = 2131558476;
			
			public const int exo_track_surround_7_point_1 = 2131558477;
			
			public const int exo_track_unknown = 2131558478;
			
			public const int fab_transformation_scrim_behavior = 2131558479;
			
			public const int fab_transformation_sheet_behavior = 2131558480;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131558481;
			
			public const int mtrl_chip_close_icon_content_description = 2131558482;
			
			public const int password_toggle_content_description = 2131558483;
			
			public const int path_password_eye = 2131558484;
			
			public const int path_password_eye_mask_strike_through = 2131558485;
			
			public const int path_password_eye_mask_visible = 2131558486;
			
			public const int path_password_strike_through = 2131558487;
			
			public const int s1 = 2131558488;
			
			public const int s2 = 2131558489;
			
			public const int s3 = 2131558490;
			
			public const int s4 = 2131558491;
			
			public const int s5 = 2131558492;
			
			public const int s6 = 2131558493;
			
			public const int s7 = 2131558494;
			
			public const int search_menu_title = 2131558495;
			
			public const int status_bar_notification_info_overflow = 2131558496;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
