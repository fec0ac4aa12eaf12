/// <summary>
/// Holds 66 integer constants in five groups marked by the prefixes c0 to c4. Each name ends with
/// its own value, so c1_800202 equals 800202, and no value repeats across the groups. Because they
/// are const, each value is copied into calling code at compile time and can serve as a switch case
/// label, so callers must be rebuilt if a value changes.
/// </summary>
public static class ClickableIdCollection
    {
        /// <summary>
        /// The c0 group has nine values, not in numeric order: 800196 comes before 800194.
        /// </summary>
        public const int c0_800174 = 800174;
        public const int c0_800183 = 800183;
        public const int c0_800186 = 800186;
        public const int c0_800187 = 800187;
        public const int c0_800188 = 800188;
        public const int c0_800190 = 800190;
        public const int c0_800196 = 800196;
        public const int c0_800194 = 800194;
        public const int c0_800229 = 800229;

        /// <summary>
        /// The c1 group has 42 values, unordered: it opens with 800202 and later drops to 800006,
        /// so find an entry by name rather than by position.
        /// </summary>
        public const int c1_800202 = 800202;
        public const int c1_800006 = 800006;
        public const int c1_800015 = 800015;
        public const int c1_800018 = 800018;
        public const int c1_800019 = 800019;
        public const int c1_800020 = 800020;
        public const int c1_800027 = 800027;
        public const int c1_800045 = 800045;
        public const int c1_800067 = 800067;
        public const int c1_800068 = 800068;
        public const int c1_800069 = 800069;
        public const int c1_800111 = 800111;
        public const int c1_800113 = 800113;
        public const int c1_800206 = 800206;
        public const int c1_800056 = 800056;
        public const int c1_800013 = 800013;
        public const int c1_800095 = 800095;
        public const int c1_800054 = 800054;
        public const int c1_800161 = 800161;
        public const int c1_800168 = 800168;
        public const int c1_800167 = 800167;
        public const int c1_800169 = 800169;
        public const int c1_800066 = 800066;
        public const int c1_800060 = 800060;
        public const int c1_800052 = 800052;
        public const int c1_800053 = 800053;
        public const int c1_800207 = 800207;
        public const int c1_800238 = 800238;
        public const int c1_800138 = 800138;
        public const int c1_800105 = 800105;
        public const int c1_800258 = 800258;
        public const int c1_800257 = 800257;
        public const int c1_800141 = 800141;
        public const int c1_800223 = 800223;
        public const int c1_800212 = 800212;
        public const int c1_800214 = 800214;
        public const int c1_800237 = 800237;
        public const int c1_800235 = 800235;
        public const int c1_800137 = 800137;
        public const int c1_800245 = 800245;
        public const int c1_800132 = 800132;
        public const int c1_800133 = 800133;

        /// <summary>
        /// The c2 group has six values, from 800337 to 800530.
        /// </summary>
        public const int c2_800380 = 800380;
        public const int c2_800389 = 800389;
        public const int c2_800390 = 800390;
        public const int c2_800337 = 800337;
        public const int c2_800529 = 800529;
        public const int c2_800530 = 800530;

        /// <summary>
        /// The c3 group has seven values, all between 800448 and 800498.
        /// </summary>
        public const int c3_800448 = 800448;
        public const int c3_800461 = 800461;
        public const int c3_800498 = 800498;
        public const int c3_800497 = 800497;
        public const int c3_800488 = 800488;
        public const int c3_800485 = 800485;
        public const int c3_800484 = 800484;

        /// <summary>
        /// The c4 group has two values, the highest in the class; 800552 is the largest.
        /// </summary>
        public const int c4_800552 = 800552;
        public const int c4_800544 = 800544;
    }
