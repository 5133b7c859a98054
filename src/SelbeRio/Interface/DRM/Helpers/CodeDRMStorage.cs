/*
 * Persists a CodeDRMState as four entries of a JSON save file named user_info, writing default
 * values when the file is first created.
 */
using SelbeRio.Data;
using SelbeRio.Interface.DRM.Helpers;

namespace SelbeRio.Interface.DRM.Helpers 
{
	public class CodeDRMStorage 
	{
		private JSONSaveFile saveFile;
		public CodeDRMStorage ()
		{
			saveFile = new JSONSaveFile(ProductConfig.getInstance().SAVEFILE_FOLDER_NAME,"user_info",true);
			// A fresh file gets auth type NONE and empty strings, which CodeDRM reads as no
			// activation.
			if(saveFile.newSaveFile)
			{
				saveFile ["AuthType"].AsInt = (int)CodeAuthType.NONE;
				saveFile ["key"].Value = string.Empty;
				saveFile ["id"] = string.Empty;
				saveFile ["auth_code"].Value = string.Empty;
				saveFile.flush();
			}
		}
		
		public CodeDRMState getState()
		{
			return new CodeDRMState(){authType = (CodeAuthType)saveFile ["AuthType"].AsInt
				,key= saveFile ["key"].Value,ID=saveFile["id"].Value,authCode = saveFile["auth_code"].Value};
		}
		
		/// <summary>
		/// Each call flushes at once, so every state change is written to the file.
		/// </summary>
		public void setState(CodeDRMState codeDRMState)
		{
			saveFile ["AuthType"].AsInt = (int)codeDRMState.authType;
			saveFile ["key"] = codeDRMState.key;
			saveFile ["id"] = codeDRMState.ID;
			saveFile ["auth_code"] = codeDRMState.authCode;
			saveFile.flush();
		}
		

	}
}
