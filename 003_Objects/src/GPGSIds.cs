/// <summary>
/// Groups achievement identifiers as 38 string constants in a static class that is never
/// instantiated. Each field is named achievement_ followed by the lower-case form of its value
/// after the ACHIEVEMENT_ID_ prefix. For example, achievement_hello holds "ACHIEVEMENT_ID_HELLO".
/// Because they are const, the values are copied into every assembly that reads them. Changing a
/// value therefore takes effect only once those callers are recompiled.
/// </summary>
public static class GPGSIds
{
	public const string achievement_tired_of_winning = "ACHIEVEMENT_ID_TIRED_OF_WINNING";

	public const string achievement_task_fox = "ACHIEVEMENT_ID_TASK_FOX";

	public const string achievement_task_cheetah = "ACHIEVEMENT_ID_TASK_CHEETAH";

	public const string achievement_hello = "ACHIEVEMENT_ID_HELLO";

	public const string achievement_murderous = "ACHIEVEMENT_ID_MURDEROUS";

	public const string achievement_abduckted = "ACHIEVEMENT_ID_ABDUCKTED";

	public const string achievement_a_day_at_the_spa = "ACHIEVEMENT_ID_A_DAY_AT_THE_SPA";

	public const string achievement_victory = "ACHIEVEMENT_ID_VICTORY";

	public const string achievement_im_going_to_burn_this_place = "ACHIEVEMENT_ID_IM_GOING_TO_BURN_THIS_PLACE";

	public const string achievement_warp_9_engaged = "ACHIEVEMENT_ID_WARP_9_ENGAGED";

	public const string achievement_duck = "ACHIEVEMENT_ID_DUCK";

	public const string achievement_task_eagle = "ACHIEVEMENT_ID_TASK_EAGLE";

	public const string achievement_the_professional = "ACHIEVEMENT_ID_THE_PROFESSIONAL";

	public const string achievement_ive_done_this_before = "ACHIEVEMENT_ID_IVE_DONE_THIS_BEFORE";

	public const string achievement_chicken_dinner = "ACHIEVEMENT_ID_CHICKEN_DINNER";

	public const string achievement_goosetacular = "ACHIEVEMENT_ID_GOOSETACULAR";

	public const string achievement_sabotage = "ACHIEVEMENT_ID_SABOTAGE";

	public const string achievement_that_was_intentional = "ACHIEVEMENT_ID_THAT_WAS_INTENTIONAL";

	public const string achievement_duck_of_death = "ACHIEVEMENT_ID_DUCK_OF_DEATH";

	public const string achievement_thrive_on_chaos = "ACHIEVEMENT_ID_THRIVE_ON_CHAOS";

	public const string achievement_welcome_to_the_velnodex = "ACHIEVEMENT_ID_WELCOME_TO_THE_VELNODEX";

	public const string achievement_written_out_of_the_script = "ACHIEVEMENT_ID_WRITTEN_OUT_OF_THE_SCRIPT";

	public const string achievement_the_cleanup_crew = "ACHIEVEMENT_ID_THE_CLEANUP_CREW";

	public const string achievement_we_need_more_lemon_pledge = "ACHIEVEMENT_ID_WE_NEED_MORE_LEMON_PLEDGE";

	public const string achievement_duck_undertaker = "ACHIEVEMENT_ID_DUCK_UNDERTAKER";

	public const string achievement_duck_terrorist = "ACHIEVEMENT_ID_DUCK_TERRORIST";

	public const string achievement_dapper = "ACHIEVEMENT_ID_DAPPER";

	public const string achievement_i_can_see_it_in_your_eyes = "ACHIEVEMENT_ID_I_CAN_SEE_IT_IN_YOUR_EYES";

	public const string achievement_novice_goose = "ACHIEVEMENT_ID_NOVICE_GOOSE";

	public const string achievement_i_can_see_it_in_your_smile = "ACHIEVEMENT_ID_I_CAN_SEE_IT_IN_YOUR_SMILE";

	public const string achievement_task_rabbit = "ACHIEVEMENT_ID_TASK_RABBIT";

	public const string achievement_task_turtle = "ACHIEVEMENT_ID_TASK_TURTLE";

	public const string achievement_the_winners_circle = "ACHIEVEMENT_ID_THE_WINNERS_CIRCLE";

	public const string achievement_a_new_hobby = "ACHIEVEMENT_ID_A_NEW_HOBBY";

	public const string achievement_rejected = "ACHIEVEMENT_ID_REJECTED";

	public const string achievement_so_much_winning = "ACHIEVEMENT_ID_SO_MUCH_WINNING";

	public const string achievement_youre_looking_for = "ACHIEVEMENT_ID_YOURE_LOOKING_FOR";

	public const string achievement_is_it_me = "ACHIEVEMENT_ID_IS_IT_ME";
}
