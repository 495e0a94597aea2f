/*
 * Names the HOG model files for both sides of each of the seven nominals as relative paths ending
 * in .vect, grouped by nominal and then side. The factories in CascadesBack5000, CascadesFront10
 * and CascadesFront100 copy one of these strings into HogCascade.CascadePath and set WinSize to
 * the two numbers at the end of the name, which the trailing comment repeats; for example,
 * hog_5000_back_68_40 gets 68 and 40. The fields are internal and static but not readonly, so an
 * assignment anywhere in the assembly changes the path that later-built cascades load.
 */
namespace Assets.Scenes.DetectScene.Banknote
{
    public static class CascadePaths
    {
        //5000.2010.back
        internal static string hog_5000_2010_back_48_84_rgb_r = "Cascades/Bnk5000/Back/5000_10_back_48_84_rgb_r.vect"; //48,84
        //5000.1997.back
        internal static string hog_5000_1997_back_48_84_rgb_r = "Cascades/Bnk5000/Back/5000_97_back_48_84_rgb_r.vect"; //48,84

        /// <summary>
        /// Whole-back model for the 5000 note; CascadesBack5000 builds its first-stage cascade from
        /// it with WinSize 68 by 40 and Scale 0.3.
        /// </summary>
        internal static string hog_5000_back_68_40 = "Cascades/Bnk5000/Back/5000_back_68_40.vect"; //68,40

        /// <summary>
        /// The models behind the 2010 and 1997 inside cascades differ only in window height, 68 and
        /// 80, and both run on the same crop of the found back.
        /// </summary>
        internal static string hog_5000_10_back_inside_28_68 = "Cascades/Bnk5000/Back/5000_10_back_inside_28_68.vect"; //28,68
        internal static string hog_5000_97_back_inside_28_80 = "Cascades/Bnk5000/Back/5000_97_back_inside_28_80.vect"; //28,80



        //5000.2010.front
        internal static string hog_5000_2010_front_52_68 = "Cascades/Bnk5000/Front/5000_10_front_52_68.vect"; //52,68

        //5000.1997.front
        internal static string hog_5000_1997_front_52_68 = "Cascades/Bnk5000/Front/5000_97_front_52_68.vect"; //52,68


        //1000.back
        internal static string hog_1000_back_76_40 = "Cascades/Bnk1000/Back/1000_back_76_40.vect"; //76,40
        /// <summary>
        /// Besides the whole-back model above, the 1000 back has separate models named for the
        /// number and the year, each with its own window.
        /// </summary>
        internal static string hog_1000_back_num_72_28 = "Cascades/Bnk1000/Back/1000_back_num_72_28.vect"; //72,28
        internal static string hog_1000_back_year_52_24 = "Cascades/Bnk1000/Back/1000_back_year_52_24.vect"; //52,24

        //1000.2010.back
        internal static string hog_1000_2010_back_64_76_rgb_b = "Cascades/Bnk1000/Back/1000_10_back_64_76_rgb_b.vect"; //64,76
        //1000.2004.back
        internal static string hog_1000_2004_back_72_80_rgb_b = "Cascades/Bnk1000/Back/1000_04_back_72_80_rgb_b.vect"; //72,80
        //1000.1997.back
        internal static string hog_1000_1997_back_52_92 = "Cascades/Bnk1000/Back/1000_97_back_52_92.vect"; //52,92

        //1000.front
        internal static string hog_1000_front_80_32 = "Cascades/Bnk1000/Front/1000_front_80_32.vect"; //80,32

        //1000.2010.front
        internal static string hog_1000_2010_front_76_48 = "Cascades/Bnk1000/Front/1000_10_front_76_48.vect"; //76,48
        //1000.2004.front
        internal static string hog_1000_2004_front_76_60 = "Cascades/Bnk1000/Front/1000_04_front_76_60.vect"; //76,60
        //1000.1997.front
        internal static string hog_1000_1997_front_76_48 = "Cascades/Bnk1000/Front/1000_97_front_76_48.vect"; //76,48



        //500.back
        internal static string hog_500_9704_back_fullbnk_80_44 = "Cascades/Bnk500/Back/500_9704_back_fullbnk_80_44.vect"; //80,44
        internal static string hog_500_9704_back_64_100 = "Cascades/Bnk500/Back/500_9704_back_64_100.vect"; //64,100
        /// <summary>
        /// Both ring models share a 32 by 32 window, the only square windows in this table.
        /// </summary>
        internal static string hog_500_04_back_ring_32_32 = "Cascades/Bnk500/Back/500_04_back_ring_32_32.vect"; //32,32
        internal static string hog_500_97_back_ring_32_32 = "Cascades/Bnk500/Back/500_97_back_ring_32_32.vect"; //32,32
        internal static string hog_500_back_nominal5_48_60 = "Cascades/Bnk500/Back/500_back_nominal5_48_60.vect"; //48,60
        internal static string hog_500_back_rubword_88_36 = "Cascades/Bnk500/Back/500_back_rubword_88_36.vect"; //88,36

        //500.front
        internal static string hog_500_2010_front_92_40 = "Cascades/Bnk500/Front/500_10_front_92_40.vect"; //92,40
        internal static string hog_500_2004_front_80_36 = "Cascades/Bnk500/Front/500_04_front_80_36.vect"; //80,36
        internal static string hog_500_1997_front_80_36 = "Cascades/Bnk500/Front/500_97_front_80_36.vect"; //80,36
        /// <summary>
        /// The file name here differs from the field name in both wording and case, so a search for
        /// the field's text will not find the file.
        /// </summary>
        internal static string hog_500_front_leftbnkpart_76_68 = "Cascades/Bnk500/Front/500_Front_970410_BnkLeftPart_76_68.vect"; //76,68

        internal static string hog_500_front_9704_80_36 = "Cascades/Bnk500/Front/500_front_9704_80_36.vect"; //80,36
        internal static string hog_500_front_9704_left_60_68 = "Cascades/Bnk500/Front/500_front_9704_left_60_68.vect"; //60,68

        internal static string hog_500_front_num_68_36 = "Cascades/Bnk500/Front/500_front_num_68_36.vect"; //68,36


        //100.front
        internal static string hog_100_0497_front_76_72 = "Cascades/Bnk100/Front/100_0497_front_leftpart_76_72.vect"; //76,72
        /// <summary>
        /// The rgb_g suffix on this path and the next pairs with CurrentFilter = Filter.RGB_G on
        /// the cascades CascadesFront100 builds from them.
        /// </summary>
        internal static string hog_100_2004_front_72_60_rgb_g = "Cascades/Bnk100/Front/100_2004_front_72_60_rgb_g.vect"; //72,60
        internal static string hog_100_1997_front_72_60_rgb_g = "Cascades/Bnk100/Front/100_1997_front_72_60_rgb_g.vect"; //72,60
        /// <summary>
        /// Get100_Num_Cascade loads this with WinSize 68 by 40 and Scale 0.7.
        /// </summary>
        internal static string hog_100_front_num_68_40 = "Cascades/Bnk100/Front/100_front_num_68_40.vect"; //68,40

        //100.back
        internal static string hog_100_0497_back_rightpart_68_72 = "Cascades/Bnk100/Back/100_0497_back_rightpart_68_72.vect"; //68,72

        internal static string hog_100_0497_back_28_100_rgb_r = "Cascades/Bnk100/Back/100_0497_back_28_100_rgb_r.vect"; //28,100

        /// <summary>
        /// The 500, 100, 50 and 10 backs each have their own rubword model with the same 88 by 36
        /// window; the 5 back's uses 72 by 32.
        /// </summary>
        internal static string hog_100_back_rubword_88_36 = "Cascades/Bnk100/Back/100_back_rubword_88_36.vect"; //88,36
        internal static string hog_100_back_nominal_56_48 = "Cascades/Bnk100/Back/100_back_nominal_56_48.vect"; //56,48



        //50.front
        internal static string hog_50_9704_front_72_48 = "Cascades/Bnk50/Front/50_9704_front_72_48.vect"; //72,48
        /// <summary>
        /// The 1997 and 2004 fronts of the 50 share an 88 by 60 window, unlike the 72 by 48 model
        /// above.
        /// </summary>
        internal static string hog_50_1997_front_88_60 = "Cascades/Bnk50/Front/50_1997_front_88_60.vect"; //88,60
        internal static string hog_50_2004_front_88_60 = "Cascades/Bnk50/Front/50_2004_front_88_60.vect"; //88,60
        internal static string hog_50_front_num_64_48 = "Cascades/Bnk50/Front/50_front_num_64_48.vect"; //64,48

        //50.back
        internal static string hog_50_9704_back_68_48 = "Cascades/Bnk50/Back/50_9704_back_68_48.vect"; //68,48
        internal static string hog_50_back_num_64_40 = "Cascades/Bnk50/Back/50_back_num_64_40.vect"; //64,40
        internal static string hog_50_back_romb_60_48 = "Cascades/Bnk50/Back/50_back_romb_60_48.vect"; //60,48
        internal static string hog_50_back_rubword_88_36 = "Cascades/Bnk50/Back/50_back_rubword_88_36.vect"; //88,36

        //10.front
        internal static string hog_10_front_9704_bnk_80_48 = "Cascades/Bnk10/Front/10_front_9704_bnk_80_48.vect"; //80,48
        /// <summary>
        /// CascadesFront10 builds from this path and its neighbours. Front10Detector runs the 80 by
        /// 48 note model first, then the 68 by 60 number model, then this 40 by 80 tower model.
        /// </summary>
        internal static string hog_10_front_9704_tower_40_80 = "Cascades/Bnk10/Front/10_front_9704_tower_40_80.vect"; //40,80
        internal static string hog_10_front_9704_num_68_60 = "Cascades/Bnk10/Front/10_front_9704_num_68_60.vect"; //68,60

        //10.back
        internal static string hog_10_back_bnk_72_40 = "Cascades/Bnk10/Back/10_back_bnk_72_40.vect"; //72,40
        internal static string hog_10_back_num_64_52 = "Cascades/Bnk10/Back/10_back_num_64_52.vect"; //64,52
        internal static string hog_10_back_rubword_88_36 = "Cascades/Bnk10/Back/10_back_rubword_88_36.vect"; //88,36


        //5.front
        internal static string hog_5_front_bnk_68_40 = "Cascades/Bnk5/Front/5_front_bnk_68_40.vect"; //68,40
        /// <summary>
        /// 44 wide by 68 tall, the only front number window here that is taller than wide.
        /// </summary>
        internal static string hog_5_front_num_44_68 = "Cascades/Bnk5/Front/5_front_num_44_68.vect"; //44,68

        //5.back
        internal static string hog_5_back_bnk_64_32 = "Cascades/Bnk5/Back/5_back_64_32.vect"; //64,32
        internal static string hog_5_back_num_48_60 = "Cascades/Bnk5/Back/5_back_num_48_60.vect"; //48,60
        internal static string hog_5_back_rubword_72_32 = "Cascades/Bnk5/Back/5_back_rubword_72_32.vect"; //72,32
    }
}
