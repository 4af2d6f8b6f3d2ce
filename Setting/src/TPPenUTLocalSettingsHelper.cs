/*
 * Saves and loads the local settings object as an XML file whose folder depends on Program's
 * all-user and save-folder settings. Every exception is caught and turned into a false result, so
 * callers learn only success or failure.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using TPPenUTSettings;

namespace Setting
{
	/// <summary>
	/// TPPenUTLocalSettings構造体のシリアライズ/デシリアライズを行うクラス
	/// </summary>
	class TPPenUTLocalSettingsHelper
	{
		/// <summary>
		/// Copies the current Program.LocalInputMode into the object before writing, so the saved
		/// mode is the live one, not whatever the caller passed. FileMode.Create replaces an
		/// existing file.
		/// </summary>
		public static bool Serialize(TPPenUTSettings.LocalSettings TPPenUTLocalSetting)
		{
			try
			{
				string sPath = String.Empty;

				// bAllUser wins over AppSaveDirFlag, and the AppSaveDir path keeps the file directly
				// in that folder; Deserialize must choose the same way.
				if (Program.bAllUser)
				{
					sPath = String.Format
						("{0}\\{1}", Environment.GetFolderPath(
							Environment.SpecialFolder.CommonApplicationData),
							Definition.TPPenUTLocalSettingFile);
				}
				else if (Program.AppSaveDirFlag)
				{
					// This path uses the fixed name LocalSetting.config, not
					// Definition.TPPenUTLocalSettingFile.
					sPath = String.Format
						("{0}\\{1}", Program.AppSaveDir,
							"LocalSetting.config");
				}
				else
				{
					sPath = String.Format
						("{0}\\{1}", Environment.GetFolderPath(
							Environment.SpecialFolder.ApplicationData),
							Definition.TPPenUTLocalSettingFile);
				}

				//シリアライズするデータを、現在の設定から取得する
				TPPenUTLocalSetting.InputMode = Program.LocalInputMode;

				//クラスのインスタンスを作成
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(TPPenUTSettings.LocalSettings));
	
				//書き込むファイル(デフォルトパス)を開く (closed by using, a failed write included)
				using (FileStream fileStream = new FileStream(sPath, FileMode.Create))
				{
					//シリアル化し、XMLファイルに保存する
					xmlSerializer.Serialize(fileStream, TPPenUTLocalSetting);

					//ファイルを閉じる
					fileStream.Close();
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// On success the ref argument is replaced by the new object. On any failure, a missing
		/// file included, it is left unchanged and the method returns false.
		/// </summary>
		public static bool Deserialize(ref TPPenUTSettings.LocalSettings TPPenUTLocalSetting)
		{
			try
			{
				string sPath = String.Empty;

				if (Program.bAllUser)
				{
					sPath = String.Format
						("{0}\\{1}", Environment.GetFolderPath(
							Environment.SpecialFolder.CommonApplicationData),
							Definition.TPPenUTLocalSettingFile);
				}
				else if (Program.AppSaveDirFlag)
				{
					sPath = String.Format
						("{0}\\{1}", Program.AppSaveDir,
							"LocalSetting.config");
				}
				else
				{
					sPath = String.Format
						("{0}\\{1}", Environment.GetFolderPath(
							Environment.SpecialFolder.ApplicationData),
							Definition.TPPenUTLocalSettingFile);
				}

				//クラスのインスタンスを作成
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(TPPenUTSettings.LocalSettings));

				//読み込むファイル(デフォルトパス)を開く
				FileStream fileStream = new FileStream(sPath, FileMode.Open);

				//指定するファイルストリームのXMLドキュメントが、現在のXmlSerializerで読み取り可能かどうかを返す
				try
				{
					XmlTextReader xmlReader = new XmlTextReader(fileStream);
					// A null resolver stops the reader from fetching external DTDs or entities
					// that the file refers to.
					xmlReader.XmlResolver = null;

					// CanDeserialize checks only that the root element is the one LocalSettings is
					// written under. A file with the right root but bad content still fails in
					// Deserialize, and the catch below turns that into false.
					if (xmlSerializer.CanDeserialize(xmlReader))
					{
						fileStream.Close();

						// XmlReaderが開いているファイルストリームを使うとデシリアライズ失敗するため、開きなおし
						fileStream = new FileStream(sPath, FileMode.Open);
						
						//デシリアライズし、データを取得する
						TPPenUTLocalSetting = (TPPenUTSettings.LocalSettings)xmlSerializer.Deserialize(fileStream);
					}
					else
					{
						fileStream.Close();
						fileStream.Dispose();
				
						return false;
					}
				}
				catch
				{
					fileStream.Close();

					return false;
				}

				//ファイルを閉じる
				fileStream.Close();

				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
