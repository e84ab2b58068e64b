/*
 * Holds a meter's settings and persists them as one binary file: the constructor fills defaults,
 * WriteFile stores the fields in a fixed order, and ReadFile reads them back in the same order, so
 * the two methods must change together. Two version strings lead the file. The library version is
 * handed to the interface and main-channel readers, and the file version decides whether the
 * trailing result type is read. ReadDefault and WriteDefault apply the same format to the
 * application's default file.
 */
using ZalviVo;
using ZalviVo.StaticMeter;
using System;
using System.IO;
using System.Text;

namespace MileNia
{
	#region MeterParam

	public class MeterParam
	{
		#region 멤버변수

		public InterfaceParam	IFParam	= null;
		public double			MeasData;           // Sensor 계측값
		public MeasResultType	ResultType;         // Meas 결과 정보 방식
		public int[]			SEA     = null;     // SE 그룹 A 설정 : SEA1-1 이면 SEA[0] = 1
		public int[]			SEB     = null;     // SE 그룹 B 설정
		public int[]			SEC     = null;     // SE 그룹 C 설정
		public int[]			SED     = null;     // SE 그룹 D 설정
		public int[]			SEE     = null;     // SE 그룹 E 설정
		public int[]			SEF     = null;     // SE 그룹 F 설정
		public int				SP;                 // SP : 간이 측정
		public int				ME;                 // ME 이면 1, DR 이면 0
		public int				DM;                 // DM : 데이터 메모리
		public int				CF;                 // CF : 메모리 카드 (CF)
		public int				SD;                 // SD : 메모리 카드 (SD)
		public int				MN;                 // MN : 모니터
		public int				PS;                 // PS : 프린터
		public int				FCH;
		public int				LCH;
		public MonitorCh[]		MonitChs;           // Monitoring 의 정보 : flag, channel 번호
		public int				FM;                 // FM ~ TO : BX, SS, LD 를 적용할 메인 CH 범위
		public int				TO;

		public ListEx<ChMain>	MainChs;
		/// <summary>
		/// Number of main channels built at construction, numbered 0 to 1000 and named CH0 to
		/// CH1000.
		/// </summary>
		public const int		CountMainCh	= 1001;

		public string			PathDM;
		public string			PathMC;

		#endregion

		#region Contructor / Destructor

		public MeterParam()
		{
			IFParam		= new InterfaceParam();

			MeasData	= 1000.0;
			ResultType	= MeasResultType.Normal;

			// All six SE groups are indexed by SEA.Length in the init, write and read loops, so
			// the arrays must keep equal sizes.
			SEA			= new int[10];
			SEB			= new int[10];
			SEC			= new int[10];
			SED			= new int[10];
			SEE			= new int[10];
			SEF			= new int[10];
			for (int i = 0; i < SEA.Length; i++)
			{
				SEA[i]	= 0;
				SEB[i]	= 0;
				SEC[i]	= 0;
				SED[i]	= 0;
				SEE[i]	= 0;
				SEF[i]	= 0;
			}

			SP			= 0;
			ME			= 0;		
			DM			= 0;		
			CF			= 0;		
			SD			= 0;		
			MN			= 0;		
			PS			= 0;		
			FCH			= 0;
			LCH			= 0;
			// Ten monitor entries; WriteFile and ReadFile each walk all of them, so this count is
			// part of the file layout.
			MonitChs 	= new MonitorCh[10];
			for (int i = 0; i < MonitChs.Length; i++)
			{
				MonitChs[i].Ch	= 0;
				MonitChs[i].Sub	= false;
				MonitChs[i].Use	= 0;
			}
			FM			= 0;		
			TO			= 0;		

			// Main Channel
			MainChs		= new ListEx<ChMain>(CountMainCh);
			for (int i = 0; i < CountMainCh; i++)
			{
				MainChs[i].Ch	= i;
				MainChs[i].Name	= string.Format("{0}{1}", "CH", i);
			}

			// Data files default to a DataFile folder beside the assembly, and PathMC starts equal
			// to PathDM.
			PathDM	= Path.GetDirectoryName(Function.AssemblyPath()) + "\\DataFile";
			PathMC	= PathDM;
		}

		#endregion

        #region Default File

        /// <summary>
        /// Any exception from writing is caught here and the caller gets no indication.
        /// </summary>
        public void WriteDefault()
		{
			try
			{
				WriteFile(Function.PathAppFile);
			}
			catch(Exception)
			{

			}
		}

		/// <summary>
		/// A missing file keeps the constructor defaults. A file that fails to read is deleted,
		/// though fields read before the failure keep their new values.
		/// </summary>
		public void ReadDefault()
		{
			try
			{
				if (!File.Exists(Function.PathAppFile))
				{
					return;
				}

				ReadFile(Function.PathAppFile);
            }
            catch (Exception)
            {
				File.Delete(Function.PathAppFile);
        	}
        }

		#endregion

		#region Write / Read

		public void WriteFile(string path)
		{
            // FileMode.Create truncates an existing file. Strings are written length-prefixed in
            // UTF-16, and ReadFile's reader must use the same encoding.
            using (var stream	= File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var writer	= new BinaryWriter(stream, Encoding.Unicode))
            {
                writer.Write(Function.AssemblyVersion().ToString());
                writer.Write(Function.AssemblyVersion(Function.AssemblyZalviVo()).ToString());
                // IFParam and later MainChs write straight to the underlying stream, so their
                // bytes fall between the surrounding writer fields.
                IFParam.WriteStream(stream);

                writer.Write(MeasData);

                // SE values are interleaved by index: A0, B0 … F0, then A1 and so on, 60 ints in
                // all.
                for (int i = 0; i < SEA.Length; i++)
                {
                    writer.Write(SEA[i]);
                    writer.Write(SEB[i]);
                    writer.Write(SEC[i]);
                    writer.Write(SED[i]);
                    writer.Write(SEE[i]);
                    writer.Write(SEF[i]);
                }

                writer.Write(SP);
                writer.Write(ME);
                writer.Write(DM);
                writer.Write(CF);
                writer.Write(SD);
                writer.Write(MN);
                writer.Write(PS);
                writer.Write(FCH);
                writer.Write(LCH);
                foreach (var param in MonitChs)
                {
                    writer.Write(param.Ch);
                    writer.Write(param.Sub);
                    writer.Write(param.Use);
                }

                MainChs.WriteStream(stream);

                writer.Write(PathDM);
                writer.Write(PathMC);

                // ResultType is the last field; ReadFile reads it only when the stored file
                // version is 1.1.0 or later.
                writer.Write((int)ResultType);
            }
        }

        public void ReadFile(string path)
		{
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var reader = new BinaryReader(stream, Encoding.Unicode))
            {
                // The first string is the application version at write time and the second is the
                // library version. Version's constructor throws on a malformed string, and
                // ReadDefault answers that by deleting the file.
                var verFile	= new Version(reader.ReadString());
                var verLibrary = new Version(reader.ReadString());
                IFParam.ReadStream(stream, verLibrary);

                MeasData = reader.ReadDouble();

                for (int i = 0; i < SEA.Length; i++)
                {
                    SEA[i] = reader.ReadInt32();
                    SEB[i] = reader.ReadInt32();
                    SEC[i] = reader.ReadInt32();
                    SED[i] = reader.ReadInt32();
                    SEE[i] = reader.ReadInt32();
                    SEF[i] = reader.ReadInt32();
                }

                SP      = reader.ReadInt32();
                ME      = reader.ReadInt32();
                DM      = reader.ReadInt32();
                CF      = reader.ReadInt32();
                SD      = reader.ReadInt32();
                MN      = reader.ReadInt32();
                PS      = reader.ReadInt32();
                FCH     = reader.ReadInt32();
                LCH     = reader.ReadInt32();
                for (int i = 0; i < MonitChs.Length; i++)
                {
                    MonitChs[i].Ch = reader.ReadInt32();
                    MonitChs[i].Sub = reader.ReadBoolean();
                    MonitChs[i].Use = reader.ReadInt32();
                }

                MainChs.ReadStream(stream, verLibrary);

                PathDM = reader.ReadString();
                PathMC = reader.ReadString();

                // E.g. a file stamped 1.0.5 ends after PathMC, so ResultType keeps its current
                // value, while 1.1.0 reads one more int.
                if(verFile >= new Version(1, 1, 0))
                {
                    ResultType = (MeasResultType)reader.ReadInt32();
                }
            }
        }
        #endregion
    }

	#endregion

} 
