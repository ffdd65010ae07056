/*
 * Defines a fixed set of datum members, each with two numbers that do not follow from each other.
 * One is the integral value the compiler assigns from the member's position. The other is a
 * decimal string set through EnumMemberAttribute, which serializers that honor that attribute
 * write and read in place of the member name. NONE is pinned to -1, so every later member counts
 * up from 0 in the order written, ending with ZANDERIJ at 377. Code that casts, stores or compares
 * integral values therefore depends on member order. Code that exchanges the serialized form
 * depends only on the Value strings.
 */
using System;
using System.Runtime.Serialization;

namespace SystemFrameworks.Enums
{
    /// <summary>
    /// Enum that holds all availabe Datums Metadata.
    /// </summary>
    public enum DatumEnum
    {
        /// <summary>
        /// The only member with an explicit integral value. It anchors the numbering, so the next
        /// member gets -1 + 1 = 0 and each later one adds 1. The underlying type is the default
        /// int, so -1 through 377 fit. Because NONE is not 0, default(DatumEnum), an unassigned
        /// field or a cast of 0 yields _WGS_84 rather than NONE. Its Value string is also "-1", so
        /// its integral and serialized forms agree.
        /// </summary>
        [EnumMember(Value = "-1")]NONE = -1,
        /// <summary>
        /// Takes integral 0, which makes it the default member. Its Value "23" is the same string
        /// WGS_84 carries further down, so both members serialize to "23". The string alone cannot
        /// tell them apart on the way back, and which member a reader yields for "23" is up to the
        /// serializer. Their integral values still differ, 0 versus 368.
        /// </summary>
        [EnumMember(Value = "23")]_WGS_84,                         //0
        /// <summary>
        /// Integral 1, serialized "0": the Value strings are a separate scheme, not offsets of the
        /// position. Casting the wire string's number to DatumEnum gives a different member, since
        /// (DatumEnum)0 is _WGS_84, not ADINDAN.
        /// </summary>
        [EnumMember(Value = "0")]ADINDAN,                         //1
        [EnumMember(Value = "63")]AIN_EL_ABD_BAHRAIN,             //2
        [EnumMember(Value = "64")]AIN_EL_ABD_SAUDI_ARABIA,        //3
        [EnumMember(Value = "184")]AMERICAN_SAMOA_1962,           //4
        [EnumMember(Value = "137")]ARATU,                         //5
        [EnumMember(Value = "1")]ARC1950,                         //6
        [EnumMember(Value = "2")]ARC1960,                         //7
        [EnumMember(Value = "78")]ASTRO_B4_SOROL_ATOLL,           //8
        [EnumMember(Value = "79")]ASTRO_BEACON,                   //9
        [EnumMember(Value = "80")]ASTRO_DOS_71_4,                 //10
        [EnumMember(Value = "81")]ASTRONOMIC_STN_1952,            //11
        [EnumMember(Value = "121")]ATS77_NOVA_SCOTIA,             //12
        [EnumMember(Value = "3")]AUSTRALIAN_GEODETIC_1966,        //13
        [EnumMember(Value = "4")]AUSTRALIAN_GEODETIC_1984,        //14
        [EnumMember(Value = "221")]BATAVIA_INDONESIA,             //15
        [EnumMember(Value = "134")]BD72,                          //16
        [EnumMember(Value = "53")]BEIJING_1954,                   //17
        [EnumMember(Value = "176")]BESSEL_1841_ITALIA_CASTANE,    //18
        [EnumMember(Value = "174")]BESSEL_1841_ITALIA_GENOVA,     //19
        [EnumMember(Value = "175")]BESSEL_1841_ITALIA_MONTE_M,    //20
        [EnumMember(Value = "173")]BESSEL_1841_GREENWICH,         //21
        [EnumMember(Value = "58")]BOGOTA_OBSERVATORY,             //22
        /// <summary>
        /// Integral 23, serialized "112". Enum.Parse or Enum.TryParse on the text "23" treats
        /// numeric text as an integral value and returns this member, not WGS_84 or _WGS_84 whose
        /// Value is "23". Turning a Value string back into a member has to go through the
        /// EnumMemberAttribute values, not through Enum.Parse.
        /// </summary>
        [EnumMember(Value = "112")]BUKIT_RIMPAH,                  //23
        [EnumMember(Value = "138")]CAMACUPA,                      //24
        [EnumMember(Value = "5")]CAMP_AREA_ASTRO,                 //25
        [EnumMember(Value = "107")]CAMPO_INCHAUSPE,               //26
        [EnumMember(Value = "6")]CAPE,                            //27
        [EnumMember(Value = "66")]CARTHAGE,                       //28
        [EnumMember(Value = "56")]CHAD_WG1998,                    //29
        [EnumMember(Value = "170")]CLARKE_1866_AUTHALIC_SPHERE,   //30
        [EnumMember(Value = "219")]CLARKE_1866_ELLIPSOID,         //31
        [EnumMember(Value = "220")]CLARKE_1880_ELLIPSOID,         //32
        [EnumMember(Value = "196")]COMBANI_1950_MAYOTTE,          //33
        [EnumMember(Value = "118")]CORREGO_ALEGRE,                //34
        [EnumMember(Value = "211")]CROATIA_HDKS_GRID,             //35
        [EnumMember(Value = "197")]CSJ_67_GUYANE_FRANCAISE,       //36
        [EnumMember(Value = "46")]D_48_SLOVENIA,                 //37
        [EnumMember(Value = "200")]DEALUL_PISCULUI_1933_ROMANIA,  //38
        [EnumMember(Value = "129")]DP1970,                        //39
        [EnumMember(Value = "154")]DEIR_EZ_ZOR,                   //40
        [EnumMember(Value = "50")]DUTCH,                         //41
        [EnumMember(Value = "82")]EASTER_ISLAND_1967,             //42
        /// <summary>
        /// Heads the ED50_ entries and carries the small Value "7". Moving this or any other member
        /// changes the integral value of every member between its old and new place, while every
        /// serialized string stays the same.
        /// </summary>
        [EnumMember(Value = "7")]EUROPEAN_DATUM_1950,             //43
        [EnumMember(Value = "69")]ED50_ENGLAND,                   //44
        [EnumMember(Value = "70")]ED50_FINLAND_NORWAY,            //45
        [EnumMember(Value = "71")]ED50_GREECE,                    //46
        /// <summary>
        /// Four-digit Value strings appear here inside the ED50 run and are not consecutive: 4228,
        /// 4246, then 4230 to 4232, while the entries around them use two- and three-digit numbers.
        /// The strings are plain text to a serializer, so no order or range among them is enforced.
        /// </summary>
        [EnumMember(Value = "4228")]ED50_ITALY,                    //47
        [EnumMember(Value = "4246")]ED50_MALTA,                    //48
        [EnumMember(Value = "4230")]ED50_NORTH_SEA,                //49
        [EnumMember(Value = "4231")]ED50_NORWAY_N62,               //50
        [EnumMember(Value = "4232")]ED50_NORWAY_S62,               //51
        [EnumMember(Value = "72")]ED50_SICILY,                    //52
        [EnumMember(Value = "73")]ED50_SPAIN_PORTUGAL,            //53
        [EnumMember(Value = "193")]ED50_TURKEY,                   //54
        [EnumMember(Value = "8")]EUROPEAN_DATUM_1979,             //55
        [EnumMember(Value = "141")]EUROPEAN_DATUM_1987,           //56
        [EnumMember(Value = "29")]EGYPT_1907,                    //57
        [EnumMember(Value = "155")]EGYPT_GULF_OF_SUEZ,            //58
        [EnumMember(Value = "161")]ESTONIA_1997,                  //59
        [EnumMember(Value = "165")]ETRF_2000,                     //60
        [EnumMember(Value = "108")]ETRS89,                        //61
        [EnumMember(Value = "157")]FD_1958,                       //62
        [EnumMember(Value = "52")]FINLAND_HAYFORD,               //63
        [EnumMember(Value = "198")]FORT_MARIGOT_ST_MAARTEN,       //64
        [EnumMember(Value = "35")]GDA94,                         //65
        [EnumMember(Value = "186")]GDM2000_MALAYSIA,              //66
        [EnumMember(Value = "104")]GGRS87,                        //67
        [EnumMember(Value = "133")]GOOGLE_MAPS,                   //68
        [EnumMember(Value = "126")]GRS80_ELLIPSOID,               //69
        [EnumMember(Value = "194")]GUADELOUPE_1948,               //70
        [EnumMember(Value = "32")]GUAM_1963,                     //71
        [EnumMember(Value = "110")]HARTEBEESTHOEK94,              //72
        [EnumMember(Value = "153")]HERAT_NORTH,                   //73
        [EnumMember(Value = "83")]HERMANNSKOGEL,                 //74
        [EnumMember(Value = "57")]HJORSEY_1955,                  //75
        [EnumMember(Value = "10")]HONG_KONG_1963,                //76
        [EnumMember(Value = "183")]HONG_KONG_1980,                //77
        [EnumMember(Value = "11")]HU_TZU_SHAN,                   //78
        /// <summary>
        /// Has no trailing position note but still receives integral 79, the value between
        /// HU_TZU_SHAN at 78 and IGN72_GRANDE_TERRE_NEW_CALED at 80. The trailing notes elsewhere
        /// are only comments; the compiler counts members itself, so a note left stale after an
        /// insertion would mislead without any build error.
        /// </summary>
        [EnumMember(Value = "120")]HD72,
        [EnumMember(Value = "172")]IGN72_GRANDE_TERRE_NEW_CALED,  //80
        [EnumMember(Value = "84")]INDIAN_BANGLADESH,             //81
        [EnumMember(Value = "85")]INDIAN_MEAN_VALUE,             //82
        [EnumMember(Value = "122")]INDIAN_NEPAL,                  //83
        [EnumMember(Value = "86")]INDIAN_THAILAND,               //84
        [EnumMember(Value = "12")]INDIAN_1954,                   //85
        [EnumMember(Value = "207")]INDIAN_1960,                   //86
        [EnumMember(Value = "36")]INDIAN_1975,                   //87
        [EnumMember(Value = "111")]INDONESIA_1974,                //88
        [EnumMember(Value = "222")]INTERNATIONAL_1924_AUTHALIC_S, //89
        [EnumMember(Value = "62")]IRELAND_1965,                   //90
        [EnumMember(Value = "128")]IRELAND_1975,                  //91
        [EnumMember(Value = "147")]IRENET95,                      //92
        [EnumMember(Value = "159")]ISN93,                         //93
        [EnumMember(Value = "87")]ISTS_073_ASTRO,                //94
        [EnumMember(Value = "140")]JAD2001,                       //95
        [EnumMember(Value = "139")]JAD69,                         //96
        [EnumMember(Value = "168")]JGD2000_JAPAN,                 //97
        [EnumMember(Value = "156")]JORDAN,                        //98
        [EnumMember(Value = "75")]KERTAU_1948,                    //99
        /// <summary>
        /// Sits next to KERTAU_1948 but has its own four-digit Value "4236" against that member's
        /// "75". The two are separate members with integral values 99 and 100, and each serializes
        /// on its own.
        /// </summary>
        [EnumMember(Value = "4236")]KERTAU_1948_MALAYSIA,          //100
        [EnumMember(Value = "103")]KKJ,                          //101
        [EnumMember(Value = "151")]KOREAN_1985,                   //102
        [EnumMember(Value = "152")]KOREAN_1995,                   //103
        [EnumMember(Value = "127")]KGD,                          //104
        [EnumMember(Value = "205")]KRASOVSKY_1940,                //105
        [EnumMember(Value = "179")]LA_CANOA_VENEZUELA,            //106
        [EnumMember(Value = "201")]LE_POUCE_1934_MAURITIUS,       //107
        [EnumMember(Value = "76")]LEIGON,                        //108
        [EnumMember(Value = "130")]LISBON_DLX,                    //109
        [EnumMember(Value = "163")]LKS92,                         //110
        [EnumMember(Value = "187")]LOWRANCE,                      //111
        [EnumMember(Value = "114")]LUREF,                         //112
        [EnumMember(Value = "65")]LUZON,                         //113
        [EnumMember(Value = "132")]M_PORALOKO,                    //114
        [EnumMember(Value = "149")]MALONGO_1987,                  //115
        [EnumMember(Value = "195")]MARTINIQUE_1938,               //116
        [EnumMember(Value = "67")]MERCHICH,                      //117
        [EnumMember(Value = "34")]MGI_AUSTRIA,                   //118
        [EnumMember(Value = "181")]MGI_CROATIASERBIA,             //119
        [EnumMember(Value = "182")]MGI_SLOVENIA,                 //120
        [EnumMember(Value = "48")]MINNA_CAMEROON,                //121
        [EnumMember(Value = "49")]MINNA_NIGERIA,                 //122
        /// <summary>
        /// Starts the MN_ run. Its Value strings cover 4141 through 4226 with exactly one member
        /// each, 86 members in all. The run is ordered by name, so the Values are not strictly
        /// rising, as MN_MCLEOD and the MN_ST_LOUIS entries show.
        /// </summary>
        [EnumMember(Value = "4141")]MN_ANOKA,                      //123
        [EnumMember(Value = "4142")]MN_BECKER,                     //124
        [EnumMember(Value = "4143")]MN_BELTRAMI_NORTH,             //125
        [EnumMember(Value = "4144")]MN_BELTRAMI_SOUTH,             //126
        [EnumMember(Value = "4145")]MN_BENTON,                     //127
        [EnumMember(Value = "4146")]MN_BIG_STONE,                  //128
        [EnumMember(Value = "4147")]MN_BLUE_EARTH,                 //129
        [EnumMember(Value = "4148")]MN_BROWN,                      //130
        [EnumMember(Value = "4149")]MN_CARLTON,                    //131
        [EnumMember(Value = "4150")]MN_CARVER,                     //132
        [EnumMember(Value = "4151")]MN_CASS_NORTH,                 //133
        [EnumMember(Value = "4152")]MN_CASS_SOUTH,                 //134
        [EnumMember(Value = "4153")]MN_CHIPPEWA,                   //135
        [EnumMember(Value = "4154")]MN_CHISAGO,                    //136
        [EnumMember(Value = "4155")]MN_COOK_NORTH,                 //137
        [EnumMember(Value = "4156")]MN_COOK_SOUTH,                 //138
        [EnumMember(Value = "4157")]MN_COTTONWOOD,                 //139
        [EnumMember(Value = "4158")]MN_CROW_WING,                  //140
        [EnumMember(Value = "4159")]MN_DAKOTA,                     //141
        [EnumMember(Value = "4160")]MN_DODGE,                      //142
        [EnumMember(Value = "4161")]MN_DOUGLAS,                    //143
        [EnumMember(Value = "4162")]MN_FARIBAULT,                  //144
        [EnumMember(Value = "4163")]MN_FILLMORE,                   //145
        [EnumMember(Value = "4164")]MN_FREEBORN,                   //146
        [EnumMember(Value = "4165")]MN_GOODHUE,                    //147
        [EnumMember(Value = "4166")]MN_GRANT,                      //148
        [EnumMember(Value = "4167")]MN_HENNEPIN,                   //149
        [EnumMember(Value = "4168")]MN_HOUSTON,                    //150
        [EnumMember(Value = "4169")]MN_ISANTI,                     //151
        [EnumMember(Value = "4170")]MN_ITASCA_NORTH,               //152
        [EnumMember(Value = "4171")]MN_ITASCA_SOUTH,               //153
        [EnumMember(Value = "4172")]MN_JACKSON,                    //154
        [EnumMember(Value = "4173")]MN_KANABEC,                    //155
        [EnumMember(Value = "4174")]MN_KANDIYOHI,                  //156
        [EnumMember(Value = "4175")]MN_KITTSON,                    //157
        [EnumMember(Value = "4176")]MN_KOOCHICHING,                //158
        [EnumMember(Value = "4177")]MN_LAC_QUI_PARLE,              //159
        [EnumMember(Value = "4178")]MN_LAKE_OF_THE_WOODS_NORTH,    //160
        [EnumMember(Value = "4179")]MN_LAKE_OF_THE_WOODS_SOUTH,    //161
        [EnumMember(Value = "4180")]MN_LE_SUEUR,                   //162
        [EnumMember(Value = "4181")]MN_LINCOLN,                    //163
        [EnumMember(Value = "4182")]MN_LYON,                       //164
        [EnumMember(Value = "4184")]MN_MAHNOMEN,                   //165
        [EnumMember(Value = "4185")]MN_MARSHALL,                   //166
        [EnumMember(Value = "4186")]MN_MARTIN,                     //167
        /// <summary>
        /// Value "4183" is lower than the three members listed just before it (4184 to 4186), yet
        /// its integral value, 168, comes after theirs. Sorting members by integral value does not
        /// sort them by serialized string.
        /// </summary>
        [EnumMember(Value = "4183")]MN_MCLEOD,                     //168
        [EnumMember(Value = "4187")]MN_MEEKER,                     //169
        [EnumMember(Value = "4188")]MN_MORRISON,                   //170
        [EnumMember(Value = "4189")]MN_MOWER,                      //171
        [EnumMember(Value = "4190")]MN_MURRAY,                     //172
        [EnumMember(Value = "4191")]MN_NICOLLET,                   //173
        [EnumMember(Value = "4192")]MN_NOBLES,                     //174
        [EnumMember(Value = "4193")]MN_NORMAN,                     //175
        [EnumMember(Value = "4194")]MN_OLMSTED,                    //176
        [EnumMember(Value = "4195")]MN_OTTERTAIL,                  //177
        [EnumMember(Value = "4196")]MN_PENNINGTON,                 //178
        [EnumMember(Value = "4197")]MN_PINE,                       //179
        [EnumMember(Value = "4198")]MN_PIPESTONE,                  //180
        [EnumMember(Value = "4199")]MN_POLK,                       //181
        [EnumMember(Value = "4200")]MN_POPE,                       //182
        [EnumMember(Value = "4201")]MN_RAMSEY,                     //183
        [EnumMember(Value = "4202")]MN_RED_LAKE,                   //184
        [EnumMember(Value = "4203")]MN_REDWOOD,                    //185
        [EnumMember(Value = "4204")]MN_RENVILLE,                   //186
        [EnumMember(Value = "4205")]MN_RICE,                       //187
        [EnumMember(Value = "4206")]MN_ROCK,                       //188
        [EnumMember(Value = "4207")]MN_ROSEAU,                     //189
        /// <summary>
        /// From here the Values run 4211, 4212, 4213, then drop back to 4209, 4208 and 4210 for the
        /// MN_ST_LOUIS entries. The integral values keep rising by one, 190 through 195,
        /// regardless.
        /// </summary>
        [EnumMember(Value = "4211")]MN_SCOTT,                      //190
        [EnumMember(Value = "4212")]MN_SHERBURNE,                  //191
        [EnumMember(Value = "4213")]MN_SIBLEY,                     //192
        [EnumMember(Value = "4209")]MN_ST_LOUIS_CENTRAL,           //193
        [EnumMember(Value = "4208")]MN_ST_LOUIS_NORTH,             //194
        [EnumMember(Value = "4210")]MN_ST_LOUIS_SOUTH,             //195
        [EnumMember(Value = "4214")]MN_STEARNS,                    //196
        [EnumMember(Value = "4215")]MN_STEELE,                     //197
        [EnumMember(Value = "4216")]MN_STEVENS,                    //198
        [EnumMember(Value = "4217")]MN_SWIFT,                      //199
        [EnumMember(Value = "4218")]MN_TODD,                       //200
        [EnumMember(Value = "4219")]MN_TRAVERSE,                   //201
        [EnumMember(Value = "4220")]MN_WABASHA,                    //202
        [EnumMember(Value = "4221")]MN_WADENA,                     //203
        [EnumMember(Value = "4222")]MN_WASECA,                     //204
        [EnumMember(Value = "4223")]MN_WATONWAN,                   //205
        [EnumMember(Value = "4224")]MN_WINONA,                     //206
        [EnumMember(Value = "4225")]MN_WRIGHT,                     //207
        [EnumMember(Value = "4226")]MN_YELLOW_MEDICINE,            //208
        [EnumMember(Value = "164")]MODIS_SPHEROID,                //209
        /// <summary>
        /// NAD27 and the NAD27_ members after it use Values between "13" and "206", while most
        /// NAD83_ members below use four-digit ones. Nothing in the enum groups members by Value
        /// range, so a name prefix implies nothing the code checks.
        /// </summary>
        [EnumMember(Value = "113")]NAD27,                        //210
        [EnumMember(Value = "24")]NAD27_ALASKA,                  //211
        [EnumMember(Value = "25")]NAD27_ALEUTIANS_EAST,          //212
        [EnumMember(Value = "26")]NAD27_ALEUTIANS_WEST,          //213
        [EnumMember(Value = "88")]NAD27_BAHAMAS,                 //214
        [EnumMember(Value = "47")]NAD27_CANADA,                  //215
        [EnumMember(Value = "89")]NAD27_CANAL_ZONE,              //216
        [EnumMember(Value = "90")]NAD27_CARIBBEAN,               //217
        [EnumMember(Value = "91")]NAD27_CENTRAL,                 //218
        [EnumMember(Value = "13")]NAD27_CONUS,                   //219
        [EnumMember(Value = "92")]NAD27_CUBA,                    //220
        [EnumMember(Value = "93")]NAD27_GREENLAND,               //221
        [EnumMember(Value = "68")]NAD27_MEXICO,                  //222
        [EnumMember(Value = "206")]NAD27_MICHIGAN,                //223
        [EnumMember(Value = "94")]NAD27_SAN_SALVADOR,            //224
        [EnumMember(Value = "27")]NAD27_YPG,                     //225
        [EnumMember(Value = "14")]NAD83,                         //226
        /// <summary>
        /// Opens the NAD83_ members with four-digit Values. These climb by one in name order from
        /// "4097" here to "4140" for NAD83_WYOMING. Other Values are interleaved along the way:
        /// "180" for NAD83_ITRF96, "4250" for NAD83_MA11, and "4244", "4247", "4248", "4249" and
        /// "4229" further down.
        /// </summary>
        [EnumMember(Value = "4097")]NAD83_ALABAMA,                 //227
        [EnumMember(Value = "4098")]NAD83_ARIZONA,                 //228
        [EnumMember(Value = "4099")]NAD83_ARKANSAS,                //229
        [EnumMember(Value = "4100")]NAD83_CALIFORNIA_NORTH,        //230
        [EnumMember(Value = "4101")]NAD83_CALIFORNIA_SOUTH,        //231
        [EnumMember(Value = "4102")]NAD83_COLORADO,                //232
        [EnumMember(Value = "4103")]NAD83_FLORIDA,                 //233
        [EnumMember(Value = "4104")]NAD83_GEORGIA,                 //234
        [EnumMember(Value = "4105")]NAD83_HAWAII,                  //235
        [EnumMember(Value = "4106")]NAD83_ILLINOIS,                //236
        [EnumMember(Value = "4107")]NAD83_INDIANA,                 //237
        [EnumMember(Value = "4108")]NAD83_IOWA,                    //238
        /// <summary>
        /// Its Value "180" sits between "4108" and "4109" of its neighbours. Its integral value,
        /// 239, follows position like every other member.
        /// </summary>
        [EnumMember(Value = "180")]NAD83_ITRF96,                  //239
        [EnumMember(Value = "4109")]NAD83_KANSAS,                  //240
        [EnumMember(Value = "4110")]NAD83_KENTUCKY,                //241
        [EnumMember(Value = "4111")]NAD83_LOUISIANA,               //242
        [EnumMember(Value = "4250")]NAD83_MA11,                    //243
        [EnumMember(Value = "4112")]NAD83_MAINE,                   //244
        [EnumMember(Value = "4113")]NAD83_MARYLAND,                //245
        [EnumMember(Value = "4114")]NAD83_MICHIGAN,                //246
        [EnumMember(Value = "4115")]NAD83_MINNESOTA,               //247
        [EnumMember(Value = "4116")]NAD83_MISSISSIPPI,             //248
        [EnumMember(Value = "4117")]NAD83_MISSOURI,                //249
        [EnumMember(Value = "4118")]NAD83_MONTANA_EAST,            //250
        [EnumMember(Value = "4119")]NAD83_MONTANA_WEST,            //251
        [EnumMember(Value = "4120")]NAD83_NEBRASKA,                //252
        [EnumMember(Value = "4121")]NAD83_NEVADA,                  //253
        [EnumMember(Value = "4122")]NAD83_NEW_ENGLAND,             //254
        [EnumMember(Value = "4123")]NAD83_NEW_JERSEY,              //255
        [EnumMember(Value = "4124")]NAD83_NEW_MEXICO,              //256
        [EnumMember(Value = "4125")]NAD83_NEW_YORK,                //257
        [EnumMember(Value = "4244")]NAD83_NORTH_CAROLINA_HPGN,     //258
        [EnumMember(Value = "4126")]NAD83_NORTH_DAKOTA,            //259
        [EnumMember(Value = "4247")]NAD83_NSRS2007,                //260
        [EnumMember(Value = "4248")]NAD83_NSRS2011,                //261
        [EnumMember(Value = "4127")]NAD83_OHIO,                    //262
        [EnumMember(Value = "4128")]NAD83_OKLAHOMA,                //263
        [EnumMember(Value = "4249")]NAD83_PA11,                    //264
        [EnumMember(Value = "4129")]NAD83_PENNSYLVANIA,            //265
        [EnumMember(Value = "4130")]NAD83_PUERTO_RICO,             //266
        [EnumMember(Value = "4229")]NAD83_SOUTH_CAROLINA,          //267
        [EnumMember(Value = "4131")]NAD83_SOUTH_DAKOTA,            //268
        [EnumMember(Value = "4132")]NAD83_TENNESSEE,               //269
        [EnumMember(Value = "4133")]NAD83_TEXAS_EAST,              //270
        [EnumMember(Value = "4134")]NAD83_TEXAS_WEST,              //271
        [EnumMember(Value = "4135")]NAD83_UTAH,                    //272
        [EnumMember(Value = "4136")]NAD83_VIRGINIA,                //273
        [EnumMember(Value = "4137")]NAD83_WASHINGTON,              //274
        [EnumMember(Value = "4138")]NAD83_WEST_VIRGINIA,           //275
        [EnumMember(Value = "4139")]NAD83_WISCONSIN,               //276
        [EnumMember(Value = "4140")]NAD83_WYOMING,                 //277
        /// <summary>
        /// Value "188". The five NAD83_CSRS_ members that follow carry the consecutive Values 4237
        /// to 4241. Each is a separate member that serializes independently of this one.
        /// </summary>
        [EnumMember(Value = "188")]NAD83_CSRS,                    //278
        [EnumMember(Value = "4237")]NAD83_CSRS_ALBERTA,            //279
        [EnumMember(Value = "4238")]NAD83_CSRS_BRITISH_COLUMBIA,   //280
        [EnumMember(Value = "4239")]NAD83_CSRS_NEW_BRUNSWICK,      //281
        [EnumMember(Value = "4240")]NAD83_CSRS_QUEBEC,             //282
        [EnumMember(Value = "4241")]NAD83_CSRS_SASKATCHEWAN,       //283
        [EnumMember(Value = "38")]NAHRWAN,                       //284
        [EnumMember(Value = "218")]NAPARIMA_1955_TRINIDAD_TOB,    //285
        [EnumMember(Value = "167")]NAPARIMA_1972,                 //286
        [EnumMember(Value = "117")]NEW_ISRAELI,                   //287
        [EnumMember(Value = "54")]NGO_1948,                      //288
        [EnumMember(Value = "135")]NGO_1948_OSLO,                 //289
        [EnumMember(Value = "60")]NORTH_SAHARA_1959,              //290
        [EnumMember(Value = "178")]NORTH_SAHARA_1959_HASSI_MESS,  //291
        [EnumMember(Value = "55")]NTF_FRANCE_GREENWICH,           //292
        [EnumMember(Value = "109")]NTF_FRANCE_PARIS,              //293
        [EnumMember(Value = "37")]NZGD_2000,                     //294
        /// <summary>
        /// Placed between NZGD_2000 and OBSERVATORIO_1966 rather than near other names starting
        /// with G, so its integral value, 295, comes from this spot. The member name alone does not
        /// predict the integral value.
        /// </summary>
        [EnumMember(Value = "9")]GEODETIC_DATUM_1949,             //295
        [EnumMember(Value = "95")]OBSERVATORIO_1966,              //296
        [EnumMember(Value = "158")]OCOTEPEQUE,                    //297
        [EnumMember(Value = "15")]OLD_HAWAIIAN_MEAN,              //298
        [EnumMember(Value = "116")]OLD_ISRAELI,                   //299
        [EnumMember(Value = "16")]OMAN,                          //300
        [EnumMember(Value = "209")]OSGB36_7PARAM_TRANSFORM,       //301
        [EnumMember(Value = "17")]ORDNANCE_SURVEY_1936,          //302
        [EnumMember(Value = "208")]OSGB36_NTV2_GRID,              //303
        [EnumMember(Value = "96")]PICO_DE_LAS_NIEVES,             //304
        [EnumMember(Value = "105")]POINTE_NOIRE,                  //305
        [EnumMember(Value = "97")]PORTUGESE_1973,                 //306
        [EnumMember(Value = "119")]POSGAR94,                      //307
        [EnumMember(Value = "204")]POTSDAM_1983_GERMANY_FERRO,    //308
        [EnumMember(Value = "185")]POTSDAMDHDN_GERMANY_FERRO,     //309
        [EnumMember(Value = "33")]POTSDAM,                       //310
        [EnumMember(Value = "98")]PROV_S_CHILEAN,                 //311
        [EnumMember(Value = "148")]PRS92,                         //312
        [EnumMember(Value = "20")]PROVISIONAL_S_AMERICAN_1956,    //313
        [EnumMember(Value = "177")]PSD93_OMAN,                    //314
        [EnumMember(Value = "18")]PUERTO_RICO,                   //315
        [EnumMember(Value = "214")]QATAR_1974,                    //316
        [EnumMember(Value = "115")]QND95,                         //317
        [EnumMember(Value = "99")]QORNOQ,                        //318
        [EnumMember(Value = "61")]REUNION_ISLAND,                 //319
        [EnumMember(Value = "160")]REYKJAVIK_1900,                //320
        [EnumMember(Value = "106")]RGF_93,                        //321
        [EnumMember(Value = "189")]RGFG95_GUYANE,                 //322
        [EnumMember(Value = "191")]RGM04_MAYOTTE,                 //323
        [EnumMember(Value = "171")]RGNC9193_NEW_CALEDONIA,        //324
        [EnumMember(Value = "190")]RGR92_REUNION,                 //325
        [EnumMember(Value = "192")]RGSPM06_ST_PIERRE_ET_MIQUELO,  //326
        [EnumMember(Value = "74")]ROME_1940,                     //327
        [EnumMember(Value = "166")]ROME_1940_ROME,                //328
        [EnumMember(Value = "215")]RT38_GREENWICH,                //329
        [EnumMember(Value = "216")]RT38_STOCKHOLM,                //330
        [EnumMember(Value = "31")]RT90,                          //331
        /// <summary>
        /// Placed among the S_42_ entries, so it takes integral 332 from this position; its Value
        /// is "19".
        /// </summary>
        [EnumMember(Value = "19")]PULKOVO_1942,                   //332
        [EnumMember(Value = "44")]S_42_ALBANIA,                  //333
        [EnumMember(Value = "142")]S_42_AZ_GEORGIA,               //334
        [EnumMember(Value = "41")]S_42_CZECH,                    //335
        [EnumMember(Value = "143")]S_42_ESTONIA,                  //336
        [EnumMember(Value = "144")]S_42_GERMANY,                  //337
        [EnumMember(Value = "39")]S_42_HUNGARY,                  //338
        [EnumMember(Value = "43")]S_42_KAZAKHSTAN,               //339
        [EnumMember(Value = "42")]S_42_LATVIA,                   //340
        [EnumMember(Value = "145")]S_42_LITHUANIA,                //341
        [EnumMember(Value = "40")]S_42_POLAND,                   //342
        [EnumMember(Value = "45")]S_42_ROMANIA,                  //343
        [EnumMember(Value = "146")]S_42_RUSSIA,                   //344
        [EnumMember(Value = "125")]S_JTSK,                        //345
        [EnumMember(Value = "100")]SAO_BRAZ,                      //346
        [EnumMember(Value = "59")]SCHWARZECK,                    //347
        [EnumMember(Value = "169")]SIRGAS_2000,                   //348
        [EnumMember(Value = "131")]SOLOMON_1968,                  //349
        [EnumMember(Value = "30")]SOUTH_AMERICA_1969,            //350
        /// <summary>
        /// Value "4235", next to SOUTH_AMERICA_1969 with "30". The two names differ only slightly
        /// but are distinct members with integral values 350 and 351.
        /// </summary>
        [EnumMember(Value = "4235")]SOUTH_AMERICAN_1969_BRAZIL,   //351
        [EnumMember(Value = "101")]SOUTHEAST_BASE,                //352
        [EnumMember(Value = "102")]SOUTHWEST_BASE,                //353
        [EnumMember(Value = "212")]SPHERE_RADIUS_6378137M,        //354
        [EnumMember(Value = "213")]STM1987_DNAG,                  //355
        [EnumMember(Value = "150")]SWEREF99,                      //356
        [EnumMember(Value = "28")]SWISS_GRID,                    //357
        [EnumMember(Value = "217")]SWISS_GRID_CH1903,             //358
        [EnumMember(Value = "124")]TANANARIVE_OBS_1925,           //359
        [EnumMember(Value = "136")]TANANARIVE_1925_PARIS,         //360
        [EnumMember(Value = "203")]TETE_MOZAMBIQUE,               //361
        [EnumMember(Value = "77")]TIMBALAI_1948,                 //362
        [EnumMember(Value = "21")]TOKYO,                         //363
        [EnumMember(Value = "162")]TRINIDAD_1903,                 //364
        [EnumMember(Value = "210")]TWD67_TAIWAN,                  //365
        [EnumMember(Value = "202")]VN2000_VIETNAM,                //366
        /// <summary>
        /// Integral 367, Value "22". It sits directly before WGS_84, whose Value is the next
        /// number, "23".
        /// </summary>
        [EnumMember(Value = "22")]WGS_72,                        //367
        /// <summary>
        /// Integral 368 but serialized "23", the same string as _WGS_84 at integral 0. Serializing
        /// either member writes "23", and reading "23" back can produce only one member. So at
        /// least one of the pair cannot survive a round trip unchanged, and its integral value
        /// flips between 368 and 0.
        /// </summary>
        [EnumMember(Value = "23")]WGS_84,                        //368
        /// <summary>
        /// The WI_ entries carry the four-digit Values 4233, 4242, 4234, 4245, 4227 and 4243,
        /// listed by name rather than by Value. Their integral values are still positional, 369
        /// through 374.
        /// </summary>
        [EnumMember(Value = "4233")]WI_BURNETT,                    //369
        [EnumMember(Value = "4242")]WI_COUNTY_CHIPPEWA,            //370
        [EnumMember(Value = "4234")]WI_DOUGLAS,                    //371
        [EnumMember(Value = "4245")]WI_COUNTY_MARATHON,            //372
        [EnumMember(Value = "4227")]WI_SHEBOYGAN,                  //373
        [EnumMember(Value = "4243")]WI_COUNTY_TAYLOR,              //374
        [EnumMember(Value = "199")]XIAN_1980_CHINA,               //375
        [EnumMember(Value = "123")]YACARE,                        //376
        /// <summary>
        /// Last member and largest integral value, 377. A member appended after it would get 378
        /// without shifting any existing value. A member inserted anywhere earlier raises ZANDERIJ
        /// and every member in between by one, which changes what integral values already stored or
        /// sent as numbers refer to.
        /// </summary>
        [EnumMember(Value = "51")]ZANDERIJ,                      //377
    }
}
