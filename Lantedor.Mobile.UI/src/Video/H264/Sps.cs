/*
 * Parses an H.264 sequence parameter set from an RBSP reader into profile, level, chroma format,
 * bit depths, reference frame count, cropped resolution and pixel aspect ratio. UpdateContent
 * reads every field strictly in bitstream order and returns false, after tracing a message, at the
 * first out-of-range value. ValidateProfileSpecificValues reads the profile-specific chroma and
 * scaling fields. GetCropDimension scales the crop offsets using the chroma format read before
 * them.
 */
using Microsoft.Maui.Graphics;
using System;
using System.Linq;

namespace Lantedor.Mobile.UI.Video.H264
{
    internal sealed class Sps : ParameterSet
    {
        public enum H264Profile : uint
        {
            // High profiles
            Cavlc444 = 44,

            // Baseline profiles
            Baseline = 66,

            // Main profiles
            Main = 77,

            // Scalable Video profile
            ScalableBaseline = 83,
            ScalableHigh = 86,

            // Extended profiles
            Extended = 88,

            // High Profiles
            High = 100,
            High10 = 110,
            MultiViewHigh = 118,
            High422 = 122,
            StereoHigh = 128,
            MultiviewDepthHigh = 138,
            High444 = 144,

            // Advanced Intra profile - Intra frame only coding
            Advanced444Intra = 166,

            // Advance Video - AVC, SVC
            Advanced444 = 188,

            // High predictive
            High444Predictable = 244,
        }

        public enum H264Level : uint
        {
            //level range from 1 to 6(should be 1.0 to 6.2)
            Level1 = 10,
            Level11 = 11,
            /// <summary>
            /// Shares the value 11 with Level11, so a parsed 11 cannot tell the two apart.
            /// </summary>
            Level1B = 11, //Special case 

            //3GPP TS 26.234 - 12.1
            Level12 = 12,
            Level13 = 13,
            Level2 = 20,
            Level21 = 21,
            Level22 = 22,
            Level3 = 30,
            Level31 = 31,
            Level32 = 32,
            Level4 = 40,
            Level41 = 41,
            Level42 = 42,
            Level5 = 50,
            Level51 = 51,
            Level52 = 52,
            Level60 = 60,
            Level61 = 61,
            Level62 = 62,
        }

        public enum H264AspectRatio : uint
        {
            // ITU-T SG. Rec.H.264
            Unspecified = 0,
            _1_1 = 1,
            _12_11 = 2,
            _10_11 = 3,
            _16_11 = 4,
            _40_33 = 5,
            _24_11 = 6,
            _20_11 = 7,
            _32_11 = 8,
            _80_33 = 9,
            _18_11 = 10,
            _15_11 = 11,
            _64_33 = 12,
            _160_99 = 13,
            _4_3 = 14,
            _3_2 = 15,
            _2_1 = 16,

            // Extended_SAR
            Extended_SAR = 255,
        }

        /// <summary>
        /// Profiles whose SPS carries chroma format, bit depth and scaling matrix fields. For any
        /// other profile these fields are absent and ChromaFormat 1 (4:2:0) is assumed.
        /// </summary>
        private static readonly H264Profile[] s_chromaSpecifiedProfiles =
        [
            H264Profile.High,
            H264Profile.High10,
            H264Profile.High422,
            H264Profile.High444Predictable,
            H264Profile.Cavlc444,
            H264Profile.ScalableBaseline,
            H264Profile.ScalableHigh,
            H264Profile.MultiViewHigh,
            H264Profile.StereoHigh
        ];

        /// <summary>
        /// Indexed by the aspect ratio code; entries 1 to 16 match the H264AspectRatio values, and
        /// index 0 (unspecified) falls back to 1:1.
        /// </summary>
        private static readonly PixelAspectRatio[] s_aspectRatioFromIdc =
        [
            new PixelAspectRatio(1, 1), //Legacy.
            new PixelAspectRatio(1, 1),      // 1_1 Square
            new PixelAspectRatio(12, 11),    // 12:11
            new PixelAspectRatio(10, 11),    // 10:11
            new PixelAspectRatio(16, 11),    // 16:11
            new PixelAspectRatio(40, 33),    // 40:33
            new PixelAspectRatio(24, 11),    // 24:11
            new PixelAspectRatio(20, 11),    // 20:11
            new PixelAspectRatio(32, 11),    // 32:11
            new PixelAspectRatio(80, 33),    // 80:33
            new PixelAspectRatio(18, 11),    // 18:11
            new PixelAspectRatio(15, 11),    // 15:11
            new PixelAspectRatio(64, 33),    // 64:33
            new PixelAspectRatio(160, 99),   // 160:99
            new PixelAspectRatio(4, 3),      // 4:3
            new PixelAspectRatio(3, 2),      // 3:2
            new PixelAspectRatio(2, 1),      // 2:1
        ];
        
        public const int NalUnitHeaderSize = 1;

        public uint BitDepthLuma { get; private set; } = 0;

        public uint BitDepthChroma { get; private set; } = 0;

        public uint ChromaFormat { get; private set; }

        public bool SeparateColourFlag { get; private set; }

        public uint SpsId { get; private set; }

        public uint NumReferenceFrames { get; private set; }

        public Size Resolution { get; private set; }

        public H264Profile Profile { get; private set; }

        public H264Level Level { get; private set; }

        public byte ProfileCompatibility { get; private set; }

        public CropDimension CropDimension { get; private set; }

        public PixelAspectRatio AspectRatio { get; private set; }

        /// <summary>
        /// Every field must be read in syntax order even when its value is discarded; otherwise
        /// later fields decode from the wrong bits. Properties set before a failure keep their new
        /// values.
        /// </summary>
        protected override bool UpdateContent(RawByteSequencePayload rbsp)
        {
            var profileIdc = rbsp.GetBits(8);
            if (!Enum.IsDefined(typeof(H264Profile), profileIdc))
            {
                TraceInvalidPayload($"Invalid H264 profile: {profileIdc}");
                return false;
            }

            Profile = (H264Profile)profileIdc;
            ProfileCompatibility = (byte)rbsp.GetBits(8);
            // The low two bits of the constraint byte must be zero.
            if ((ProfileCompatibility & 0x03) != 0)
            {
                TraceInvalidPayload("Reserved zeroed bits are not present.");
                return false;
            }

            var levelIdc = rbsp.GetBits(8);
            if (!Enum.IsDefined(typeof(H264Level), levelIdc))
            {
                TraceInvalidPayload($"Invalid H264 level: {levelIdc}");
                return false;
            }

            Level = (H264Level)levelIdc;

            // Values from 0 to 32 are accepted.
            SpsId = rbsp.GetUnsignedExpGolombNumber();
            if (SpsId > 32)
            {
                TraceInvalidPayload($"spsId must be between 0 and 32: {SpsId}");
                return false;
            }

            if (s_chromaSpecifiedProfiles.Contains((H264Profile)profileIdc))
            {
                if (!ValidateProfileSpecificValues(rbsp))
                    return false;
            }
            else
            {
                ChromaFormat = 1;
            }

            // The read value plus 4, accepted up to 16; it is only validated, not stored.
            var maxFrameNumber = rbsp.GetUnsignedExpGolombNumber() + 4;
            if (maxFrameNumber > 16)
            {
                TraceInvalidPayload($"Error on max frame number value: {maxFrameNumber}");
                return false;
            }

            var picOrderType = rbsp.GetUnsignedExpGolombNumber();
            if (picOrderType > 2)
            {
                TraceInvalidPayload($"Error on pic order type: {picOrderType}");
                return false;
            }

            // Type 0 carries one more value, also plus 4 and capped at 16. Type 1 carries a flag,
            // two values and a list with one entry per frame, all of which are read and dropped.
            // Type 2 carries nothing further.
            switch (picOrderType)
            {
                case 0:
                    {
                        var maxFrameNumberOrderType = rbsp.GetUnsignedExpGolombNumber() + 4;
                        if (maxFrameNumberOrderType > 16)
                        {
                            TraceInvalidPayload($"Invalid pic order type for case 0(lsb): {maxFrameNumberOrderType}");
                            return false;
                        }
                    }
                    break;
                case 1:
                    {
                        rbsp.GetBool();
                        rbsp.GetUnsignedExpGolombNumber();
                        rbsp.GetUnsignedExpGolombNumber();
                        var usedRefFrames = rbsp.GetUnsignedExpGolombNumber();
                        if (usedRefFrames > 255)
                        {
                            TraceInvalidPayload($"number of reference frame is invalid: {usedRefFrames}");
                            return false;
                        }

                        for (var x = 0U; x < usedRefFrames; x++)
                            rbsp.GetUnsignedExpGolombNumber();
                    }
                    break;
            }

            NumReferenceFrames = rbsp.GetUnsignedExpGolombNumber();
            if (NumReferenceFrames > 16)
            {
                TraceInvalidPayload($"Maximum number of referenced frame is invalid: {NumReferenceFrames}");
                return false;
            }

            // A one-bit flag that is read and discarded.
            rbsp.GetBits(1);
            var mbWidth = rbsp.GetUnsignedExpGolombNumber();
            var iMbHeight = rbsp.GetUnsignedExpGolombNumber();
            var frameMbsOnly = rbsp.GetBool();
            if (!frameMbsOnly)
            {
                //mb_adaptive_frame_field_flag
                rbsp.GetBool();
            }

            //direct_8x8_inference_flag
            rbsp.GetBool();
            // Cropping depends on ChromaFormat, which has already been set either by the profile
            // branch or to 1.
            CropDimension = GetCropDimension(rbsp, frameMbsOnly);
            // Sizes are counted in 16-pixel macroblocks, and field coding doubles the height
            // units. For 1080p: mbWidth 119 gives 1920, and iMbHeight 67 with frameMbsOnly set
            // gives 68 * 16 = 1088; a bottom crop of 4, scaled by 2, then asks to remove 8 rows.
            var width = (int)(mbWidth + 1) * 16;
            var iSarUnitCount = (frameMbsOnly ? 1 : 2) * ((int)iMbHeight + 1);
            var height = iSarUnitCount * 16;

            Resolution = new Size(width, height);
            // On failure the method returns false with Resolution still holding the uncropped
            // size.
            if (!CropDimension.TryCrop(Resolution, out var croppedResolution))
            {
                TraceInvalidPayload($"Unable to apply crop information. Parsed resolution is {Resolution} and crop is {CropDimension}");
                return false;
            }

            Resolution = croppedResolution;

            AspectRatio = PixelAspectRatio.Square;

            // The first flag gates the whole optional block, which is read only if HasMoreData
            // finds syntax left. The second flag gates the aspect-ratio byte. A byte of 0xFF is
            // followed by an explicit 16-bit width and height, used only if both are non-zero;
            // smaller values index the table, and values past its end leave Square.
            if (rbsp.GetBool())
            {
                if (rbsp.HasMoreData())
                {
                    var vuiPresent = rbsp.GetBool();
                    if (vuiPresent)
                    {
                        var value = rbsp.GetBits(8);
                        if (value == 0xFF)
                        {
                            var sarw = rbsp.GetBits(16);
                            var sarh = rbsp.GetBits(16);
                            if (sarw != 0 && sarh != 0)
                                AspectRatio = new PixelAspectRatio((int)sarw, (int)sarh);
                        }
                        else if(value < s_aspectRatioFromIdc.Length)
                            AspectRatio = s_aspectRatioFromIdc[value];
                    }

                    var overscanInfoPresentFlag = rbsp.GetBool();
                    if (overscanInfoPresentFlag)
                    {
                        //overscan_appropriate_flag
                        rbsp.GetBool();
                    }

                    var video_signal_type_present_flag = rbsp.GetBool();
                    if (video_signal_type_present_flag)
                    {
                        rbsp.GetBits(3);
                        //full_range_flag
                        rbsp.GetBool();
                        var color_description_present_flag = rbsp.GetBool();
                        if (color_description_present_flag)
                        {
                            rbsp.GetBits(8);
                            rbsp.GetBits(8);
                            rbsp.GetBits(8);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns default when the cropping flag is clear. Offsets are read as left, right, top,
        /// bottom but passed as left, top, right, bottom, each scaled to pixels. xStep is 2 for
        /// ChromaFormat 1 or 2 and 1 otherwise. yStep is 1 for frames or 2 for fields, doubled for
        /// ChromaFormat 1; for example, ChromaFormat 1 with fields gives yStep 4.
        /// </summary>
        private CropDimension GetCropDimension(RawByteSequencePayload rbsp, bool frameMbsOnly)
        {
            var cropping = rbsp.GetBool();
            if (!cropping)
                return default;

            var left = (int)rbsp.GetUnsignedExpGolombNumber();
            var right = (int)rbsp.GetUnsignedExpGolombNumber();
            var top = (int)rbsp.GetUnsignedExpGolombNumber();
            var bottom = (int)rbsp.GetUnsignedExpGolombNumber();

            const int subWidthC = 1;
            var subHeightC = ChromaFormat is 1 or 2 ? 1 : 0;
            var xStep = subWidthC << subHeightC;
            var yStep = (frameMbsOnly ? 1 : 2) << (ChromaFormat == 1 ? 1 : 0);

            return new CropDimension(left * xStep, top * yStep, right * xStep, bottom * yStep);
        }

        /// <summary>
        /// Returns false at the first out-of-range value. The separate colour flag is present only
        /// for ChromaFormat 3. Bit depths are the read value plus 8, accepted up to 14.
        /// </summary>
        private bool ValidateProfileSpecificValues(RawByteSequencePayload rbsp)
        {
            ChromaFormat = rbsp.GetUnsignedExpGolombNumber();
            if (ChromaFormat > 3)
            {
                TraceInvalidPayload($"Invalid chroma value: {ChromaFormat}");
                return false;
            }

            if (ChromaFormat == 3)
                SeparateColourFlag = rbsp.GetBool();

            BitDepthLuma = rbsp.GetUnsignedExpGolombNumber() + 8;
            if (BitDepthLuma > 14)
            {
                TraceInvalidPayload($"Invalid luma value: {BitDepthLuma}");
                return false;
            }

            BitDepthChroma = rbsp.GetUnsignedExpGolombNumber() + 8;
            if (BitDepthChroma > 14)
            {
                TraceInvalidPayload($"Invalid chroma depth value: {BitDepthChroma}");
                return false;
            }

            //qpprime_y_zero_transform_bypass_flag
            rbsp.GetBool();

            var scalingMatrixPresent = rbsp.GetBool();
            if (!scalingMatrixPresent)
                return true;

            // Eight lists, or twelve for ChromaFormat 3; the first six have 16 entries and the
            // rest have 64. A list whose present flag is clear carries no data and is skipped.
            var scalingCount = ChromaFormat != 3 ? 8 : 12;
            for (var i = 0; i < scalingCount; ++i)
            {
                var scalingPresent = rbsp.GetBool();
                if (!scalingPresent)
                    continue;

                var scalingSize = i < 6 ? 16 : 64;
                if (!ValidateScalingList(rbsp, scalingSize))
                    return false;
            }

            return true;
        }
    }
}
