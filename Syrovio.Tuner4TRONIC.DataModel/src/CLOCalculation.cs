/*
 * Converts constant-lumen settings between a packed tag form (eight bytes plus one adjust word)
 * and per-slot device values. The device values are stored in dictionaries keyed by the property
 * names of a constant-lumen memory bank. Each byte holds a 4-bit time code in its low nibble and
 * the low four bits of a 6-bit level code in its high nibble. The adjust word carries the top two
 * bits of each level code, two bits per slot. The static constructor fills a level lookup table
 * that the reverse conversion relies on, and a separate pair of routines resamples an eight-row
 * time/level table at fixed 8.192 steps by linear interpolation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public static class CLOCalculation
    {

        /// <summary>
        /// Runs once before any static member is used, so lookUpTable is already filled whenever
        /// LUTable reads it.
        /// </summary>
        static CLOCalculation()
        {
            lookUpTable = new Dictionary<int, int>();
            initLookUpTable();
        }

        //Convert from Tunin Tag (Clo[1-8], CloAdjust) to Tuner Device Values
        public static void ConvertCLOTagToT4T(int cloAdjust, byte clo1, byte clo2, byte clo3, byte clo4, byte clo5, byte clo6, byte clo7, byte clo8,
                                                ref Dictionary<string, int> convertedLevelValues, ref Dictionary<string, ulong> OperatingTimeValues)
        {
            // Only the property-name strings of this bank are used, as keys into both output
            // dictionaries; entries are written through the indexer, so existing keys are
            // overwritten and missing ones added.
            IConstLumenInterface MPCConstantLumenMemoryBank = new MPCDefinitionConstants.MPCConstantLumenMemoryBank();
            // Holds the first slot, 1 to 7, whose time nibble is 0xF, or 0 if there is none; each
            // test below also requires ctrl == 0, so a later 0xF slot cannot replace an earlier
            // one.
            int ctrl = 0;
            ulong l1, l2, l3, l4, l5, l6, l7, l8;
            int level1, level2, level3, level4, level5, level6, level7, level8;
            int extraBit;

            // time
            l1 = (ulong)(clo1 & 0xF);
            // A time code c becomes round(c * 8192 / 1000) with halves rounded away from zero:
            // code 1 gives 8.192 -> 8, code 15 gives 122.88 -> 123.
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime1] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l1 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l1 == (ulong)0xF)
            {
                ctrl = 1;
            }

            // The high nibble supplies bits 0-3 of the slot's 6-bit level code.
            level1 = ((clo1 & 0xF0) >> 4);
            // Bits 0-1 of cloAdjust become bits 4-5 of level 1; each later slot takes the next bit
            // pair and shifts it so that it also lands at bits 4-5.
            extraBit = (cloAdjust & 0x3);
            extraBit = (extraBit << 4);
            level1 |= extraBit;
            // Maps the code 0..63 onto 51..100 via integer division and the +1 below: code 0 gives
            // 6400/128 = 50 -> 51, code 63 gives 12700/128 = 99 -> 100. Neighbouring codes can
            // share a level, e.g. codes 4 and 5 both give 54.
            level1 = ((level1 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel1] = level1 + 1;

            l2 = (ulong)(clo2 & 0xF);
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime2] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l2 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l2 == (ulong)0xF)
            {
                ctrl = 2;
            }

            level2 = ((clo2 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0xC);
            extraBit = (extraBit << 2);
            level2 |= extraBit;
            level2 = ((level2 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel2] = level2 + 1;

            l3 = (ulong)(clo3 & 0xF);
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime3] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l3 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l3 == (ulong)0xF)
            {
                ctrl = 3;
            }

            level3 = ((clo3 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0x30);
            // Mask 0x30 already sits at bits 4-5, so this slot needs no shift.
            level3 |= extraBit;
            level3 = ((level3 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel3] = level3 + 1;

            l4 = (ulong)(clo4 & 0xF);
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime4] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l4 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l4 == (ulong)0xF)
            {
                ctrl = 4;
            }

            level4 = ((clo4 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0xC0);
            extraBit = (extraBit >> 2);
            level4 |= extraBit;
            level4 = ((level4 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel4] = level4 + 1;

            l5 = (ulong)(clo5 & 0xF);
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime5] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l5 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l5 == (ulong)0xF)
            {
                ctrl = 5;
            }

            level5 = ((clo5 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0x300);
            extraBit = (extraBit >> 4);
            level5 = level5 | extraBit;
            level5 = ((level5 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel5] = level5 + 1;

            l6 = (ulong)(clo6 & 0xF);
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime6] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l6 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l6 == (ulong)0xF)
            {
                ctrl = 6;
            }

            level6 = ((clo6 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0xC00);
            extraBit = (extraBit >> 6);
            level6 |= extraBit;
            level6 = ((level6 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel6] = level6 + 1;

            l7 = (ulong)(clo7 & 0xF);
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l7 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));
            if (ctrl == 0 && l7 == (ulong)0xF)
            {
                ctrl = 7;
            }

            level7 = ((clo7 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0x3000);
            extraBit = (extraBit >> 8);
            level7 |= extraBit;
            level7 = ((level7 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel7] = level7 + 1;

            l8 = (ulong)(clo8 & 0xF);
            // Slot 8's nibble is not tested because no slot follows it for the 0xFF fill below.
            OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = Convert.ToUInt64(Math.Round(Convert.ToDouble((double)(l8 * 8192) / 1000), 0, MidpointRounding.AwayFromZero));

            level8 = ((clo8 & 0xF0) >> 4);
            extraBit = (cloAdjust & 0xC000);
            extraBit = (extraBit >> 10);
            level8 |= extraBit;
            level8 = ((level8 + 64) * 100 / 128);
            convertedLevelValues[MPCConstantLumenMemoryBank.PropClmAdjustmentLevel8] = level8 + 1;

            // Every slot after the first one marked 0xF gets time 0xFF in place of its converted
            // value; e.g. ctrl == 3 keeps times 1-3 as computed and sets times 4-8 to 255. The
            // fill runs after all eight times are written, so those writes cannot overwrite it.
            switch (ctrl)
            {
                case 1:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime2] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime3] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime4] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime5] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime6] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                case 2:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime3] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime4] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime5] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime6] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                case 3:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime4] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime5] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime6] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                case 4:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime5] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime6] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                case 5:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime6] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                case 6:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime7] = (ulong)0xFF;
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                case 7:
                    OperatingTimeValues[MPCConstantLumenMemoryBank.PropClmTime8] = (ulong)0xFF;
                    break;
                default:
                    break;
            }
        }

        //Convert from Tuner Device Values to Tunin Tag
        public static void ConvertCLOT4TToTag(out int cloAdjust, out byte clo1, int Lvl1, ulong OpT1, out byte clo2, int Lvl2, ulong OpT2, out byte clo3, int Lvl3, ulong OpT3, out byte clo4, int Lvl4, ulong OpT4,
                                                out byte clo5, int Lvl5, ulong OpT5, out byte clo6, int Lvl6, ulong OpT6, out byte clo7, int Lvl7, ulong OpT7, out byte clo8, int Lvl8, ulong OpT8)
        {
            // 0x1E000 is 15 * 8192, so clamping keeps OpT / 8192 within the 4-bit low nibble; the
            // division truncates, e.g. 16383 gives 1 and 16384 gives 2.
            if (OpT1 > 0x1E000)
            {
                OpT1 = 0x1E000;
            }

            // The 6-bit level code from the table; its low four bits go into the byte's high
            // nibble, and bits 4-5 are packed into cloAdjust at the end.
            int cloAdjust1 = LUTable(Lvl1);
            // Example: OpT1 = 40960 and Lvl1 = 100 give 5 | ((63 & 0x0F) << 4) = 0xF5.
            clo1 = (byte)(((byte)(OpT1 / 8192) | (byte)(((cloAdjust1 & 0x0F) << 4))));

            if (OpT2 > 0x1E000)
            {
                OpT2 = 0x1E000;
            }

            int cloAdjust2 = LUTable(Lvl2);
            clo2 = (byte)(((byte)(OpT2 / 8192) | (byte)(((cloAdjust2 & 0x0F) << 4))));

            if (OpT3 > 0x1E000)
            {
                OpT3 = 0x1E000;
            }

            int cloAdjust3 = LUTable(Lvl3);
            clo3 = (byte)(((byte)(OpT3 / 8192) | (byte)(((cloAdjust3 & 0x0F) << 4))));

            if (OpT4 > 0x1E000)
            {
                OpT4 = 0x1E000;
            }

            int cloAdjust4 = LUTable(Lvl4);
            clo4 = (byte)((byte)(OpT4 / 8192) |(byte)(((cloAdjust4 & 0x0F) << 4)));

            if (OpT5 > 0x1E000)
            {
                OpT5 = 0x1E000;
            }

            int cloAdjust5 = LUTable(Lvl5);
            clo5 = (byte)(((byte)(OpT5 / 8192) | (byte)(((cloAdjust5 & 0x0F) << 4))));

            if (OpT6 > 0x1E000)
            {
                OpT6 = 0x1E000;
            }

            int cloAdjust6 = LUTable(Lvl6);
            clo6 = (byte)(((byte)(OpT6 / 8192) | (byte)(((cloAdjust6 & 0x0F) << 4))));
                       
            if (OpT7 > 0x1E000)
            {
                OpT7 = 0x1E000;
            }

            int cloAdjust7 = LUTable(Lvl7);
            clo7 = (byte)(((byte)(OpT7 / 8192) | (byte)(((cloAdjust7 & 0x0F) << 4))));
               

            if (OpT8 > 0x1E000)
            {
                OpT8 = 0x1E000;
            }

            int cloAdjust8 = LUTable(Lvl8);
            clo8 = (byte)(((byte)(OpT8 / 8192) | (byte)(((cloAdjust8 & 0x0F) << 4))));
                       

            // Reverses the unpacking in ConvertCLOTagToT4T: bits 4-5 of slot k's code go to bits
            // 2(k-1) and 2(k-1)+1, so slot 1 uses bits 0-1 and slot 8 bits 14-15. With every level
            // at 100 (code 63) the result is 0xFFFF.
            cloAdjust = 0;
            cloAdjust = cloAdjust | ((cloAdjust1 & 0x30) >> 4);
            cloAdjust = cloAdjust | ((cloAdjust2 & 0x30) >> 2);
            cloAdjust = cloAdjust | (cloAdjust3 & 0x30);
            cloAdjust = cloAdjust | ((cloAdjust4 & 0x30) << 2);
            cloAdjust = cloAdjust | ((cloAdjust5 & 0x30) << 4);
            cloAdjust = cloAdjust | ((cloAdjust6 & 0x30) << 6);
            cloAdjust = cloAdjust | ((cloAdjust7 & 0x30) << 8);
            cloAdjust = cloAdjust | ((cloAdjust8 & 0x30) << 10);
        }

        //IPSO object to string dictionary
        public static List<string> CLMSubdeviceOperatingTimeProperties(IConstLumenInterface mpcConstantLumenMemoryBank)
        {
            // Listed in slot order 1 to 8, so list index plus one is the slot number.
            return new List<string>
            {
                mpcConstantLumenMemoryBank.PropClmTime1,
                mpcConstantLumenMemoryBank.PropClmTime2,
                mpcConstantLumenMemoryBank.PropClmTime3,
                mpcConstantLumenMemoryBank.PropClmTime4,
                mpcConstantLumenMemoryBank.PropClmTime5,
                mpcConstantLumenMemoryBank.PropClmTime6,
                mpcConstantLumenMemoryBank.PropClmTime7,
                mpcConstantLumenMemoryBank.PropClmTime8
            };
        }

        //IPSO object to string dictionary
        public static List<string> CLMSubdeviceOutputLevelProperties(IConstLumenInterface mpcConstantLumenMemoryBank)
        {
            // Same slot order as the operating-time list, so entries at equal indexes belong to
            // the same slot.
            return new List<string>
            {
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel1,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel2,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel3,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel4,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel5,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel6,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel7,
                mpcConstantLumenMemoryBank.PropClmAdjustmentLevel8
            };
        }

        //Tuning-Tag OutputLevel look up table
        private static Dictionary<int, int> lookUpTable;  //T4T -> TuningTag

        //Create Output-Level lookup tables
        private static void initLookUpTable()
        {
            // Clearing first keeps a repeated call from throwing on duplicate keys in Add.
            lookUpTable.Clear();

            // Keys cover each level 51 to 100 once, mapped to rising 6-bit codes; some codes such
            // as 4, 9 and 13 are never produced, so a decoded level re-encodes to one code of its
            // group, e.g. level 54 always writes code 5.
            lookUpTable.Add(51, 1);
            lookUpTable.Add(52, 2);
            lookUpTable.Add(53, 3);
            lookUpTable.Add(54, 5);
            lookUpTable.Add(55, 6);
            lookUpTable.Add(56, 7);
            lookUpTable.Add(57, 8);
            lookUpTable.Add(58, 10);
            lookUpTable.Add(59, 11);
            lookUpTable.Add(60, 12);
            lookUpTable.Add(61, 14);
            lookUpTable.Add(62, 15);
            lookUpTable.Add(63, 16);
            lookUpTable.Add(64, 17);
            lookUpTable.Add(65, 19);
            lookUpTable.Add(66, 20);
            lookUpTable.Add(67, 21);
            lookUpTable.Add(68, 23);
            lookUpTable.Add(69, 24);
            lookUpTable.Add(70, 25);
            lookUpTable.Add(71, 26);
            lookUpTable.Add(72, 28);
            lookUpTable.Add(73, 29);
            lookUpTable.Add(74, 30);
            lookUpTable.Add(75, 31);
            lookUpTable.Add(76, 33);
            lookUpTable.Add(77, 34);
            lookUpTable.Add(78, 35);
            lookUpTable.Add(79, 37);
            lookUpTable.Add(80, 38);
            lookUpTable.Add(81, 39);
            lookUpTable.Add(82, 40);
            lookUpTable.Add(83, 42);
            lookUpTable.Add(84, 43);
            lookUpTable.Add(85, 44);
            lookUpTable.Add(86, 46);
            lookUpTable.Add(87, 47);
            lookUpTable.Add(88, 48);
            lookUpTable.Add(89, 49);
            lookUpTable.Add(90, 51);
            lookUpTable.Add(91, 52);
            lookUpTable.Add(92, 53);
            lookUpTable.Add(93, 55);
            lookUpTable.Add(94, 56);
            lookUpTable.Add(95, 57);
            lookUpTable.Add(96, 58);
            lookUpTable.Add(97, 60);
            lookUpTable.Add(98, 61);
            lookUpTable.Add(99, 62);
            lookUpTable.Add(100, 63);
        }

        //Look up TuningTag level adjustment
        private static int LUTable(int level)
        {
            int cloAdjust;

            // Clamping to 51..100 keeps the key inside the table's range, so 120 is read as 100
            // and 0 as 51.
            if (level > 100)
                level = 100;

            if (level < 51)
                level = 51;

            try
            {
                lookUpTable.TryGetValue(level, out cloAdjust);
            }
            catch
            {
                cloAdjust = 63;  //100 percent
                return cloAdjust;
            }

            return cloAdjust;
        }

        public static int CalculatePWMCycleBasedOnTheCurrentValue(int operatingCurrentMaxValue, int current, int nominalPWMCycle)
        {
            // Scales nominalPWMCycle by current / operatingCurrentMaxValue in double, then rounds
            // with Math.Round's default to-even rule: max 1000, current 500 and nominal 2000 give
            // 1000, while an exact 2.5 rounds to 2. A zero maximum yields infinity or NaN, which
            // Convert.ToInt32 rejects with an OverflowException.
            return Convert.ToInt32(Math.Round(Convert.ToDouble(Convert.ToDouble(current * nominalPWMCycle) / operatingCurrentMaxValue),0));
        }



        /// <summary>
        /// Resamples source at times 8.192 * i and adds a row each time a sample falls in a later
        /// source segment than the last added row. Row 0 copies source[0]; each added row carries
        /// the sample time and the rounded interpolated level, numbered consecutively by start.
        /// </summary>
        public static List<CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>> Map_clotable_to_ifx(List<CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>> source)
        {
            List< CLOperatingTimeAndOutputLevelValuesWithIndex< int, OperatingTimeAndOutPutLevel< double, double>>> ret = new List<CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>>();
            ret.Add(new CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>(0, new OperatingTimeAndOutPutLevel<double, double>(source[0].OperatingTimeOutputLevel.OperatingTime, source[0].OperatingTimeOutputLevel.OutputLevel)));
            int index = 0;  // index 0 is default value (min)
            // Segment number of the last added row; starting at 1 means samples still inside the
            // first segment add no row.
            double prevLevel = 1;
            double level = 0;
            double calLevel = 0;
            int start = 1;
            // The 14 samples span 8.192 to 114.688, the same 8192/1000 step used for time codes 1
            // to 14 in the tag conversion.
            for (int i = 1; i < 15; i++)
            {
                var result = Get_level_and_index(source, i * 8.192);
                // Get_level_and_index puts the interpolated level in the OperatingTime field and
                // the segment number (0..8) in OutputLevel, which is why calLevel and level are
                // read this way.
                calLevel = result.OperatingTimeOutputLevel.OperatingTime;
                level = result.OperatingTimeOutputLevel.OutputLevel;
                // Segment numbers never decrease as the sample time grows and top out at 8, so at
                // most seven rows (segments 2 to 8) are added and index ends between 0 and 7.
                if (level > prevLevel)
                {
                    ret.Add(new CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>(start, new OperatingTimeAndOutPutLevel<double, double>(i*8.192, Math.Round(calLevel))));
                    prevLevel = level;
                    index++;
                    start++;
                }
            }

            //Addiional logic for Tag conversion
            if (index < 7)
            {
                for (int i = index; i<8; i++)
                {
                    ret.Add(new CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>(start, new OperatingTimeAndOutPutLevel<double, double>(255, Math.Round(calLevel))));
                    start++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Interpolates the output level of table at targettime by scanning rows 1 to 7 for the
        /// first whose time is at least targettime and blending it with the row before. The
        /// result's OperatingTime field holds the level and OutputLevel the segment number: 0 for
        /// targettime &lt;= 0, i for a hit in row i, and 8 when a row has time or level 255 or
        /// targettime lies past row 7. Index is always 0. The table needs eight rows unless a 255
        /// row comes earlier.
        /// </summary>
        public static CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>> Get_level_and_index(List<CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>> table, double targettime)
        {
            var ret = new CLOperatingTimeAndOutputLevelValuesWithIndex<int, OperatingTimeAndOutPutLevel<double, double>>();
            // Starting from row 0 lets a hit in row 1 interpolate from it.
            double prevtime = table[0].OperatingTimeOutputLevel.OperatingTime;
            double prev_lvl = table[0].OperatingTimeOutputLevel.OutputLevel;
            if (targettime <= 0)
            {
                ret.Index = 0;
                ret.OperatingTimeOutputLevel = new OperatingTimeAndOutPutLevel<double, double>(prev_lvl, 0);
                return ret;
            }
            double tmptime = 0;
            double tmp_lvl = 0;
            for (int i = 1; i < 8; i++)
            {
                tmptime = table[i].OperatingTimeOutputLevel.OperatingTime;
                tmp_lvl = table[i].OperatingTimeOutputLevel.OutputLevel;
                if (tmptime == 255 || tmp_lvl == 255)
                {
                    ret.Index = 0;
                    // On a filler row the previous real row's level is kept and segment 8
                    // reported, the same as running past the end.
                    ret.OperatingTimeOutputLevel = new OperatingTimeAndOutPutLevel<double, double>(prev_lvl, 8);
                    return ret;
                }
                if (targettime <= tmptime)
                {
                    // Example: rows (0, 50) and (16, 60) at targettime 8.192 give 8.192 / 16 * 10
                    // + 50 = 55.12 in segment 1.
                    double result = ((targettime - prevtime) / (tmptime - prevtime)) * (tmp_lvl - prev_lvl) + prev_lvl;
                    ret.Index = 0;
                    ret.OperatingTimeOutputLevel = new OperatingTimeAndOutPutLevel<double, double>(result, i);
                    return ret;
                }
                prevtime = tmptime;
                prev_lvl = tmp_lvl;
            }
            // targettime lies beyond row 7's time, so the level holds at row 7's value.
            ret.Index = 0;
            ret.OperatingTimeOutputLevel = new OperatingTimeAndOutPutLevel<double, double>(prev_lvl, 8);
            return ret;
        }
    }
}
