using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System;
using System.IO;

using UnityEngine;

namespace CYTATOR.Syverio.Tracker
{	
	/// <summary>
	/// Result from the calibration file. It is the position of one bone used for the calibration.
	/// </summary>
	public class BoneGoal{
		
		/// <summary>
		/// Bone of the avatar associated with its calibration position
		/// </summary>
        public  HumanBodyBones     Bone;

        /// <summary>
        /// Stores the position where the bone should be. (Without any offset)
        /// </summary>
		public Vector3      Position;

        /// <summary>
        /// Is the bone already achieved the calibration position. Useful when this class is used to restore
        /// avatar calibration.
        /// </summary>
        public bool         Achieved;


        /// <summary>
        /// New goals always start with Achieved false.
        /// </summary>
        public BoneGoal(HumanBodyBones bone, Vector3 position){
			Bone        = bone;
			Position    = position;
			Achieved    = false;
        }
      
	}

    /// <summary>
    /// When the Avatar do its calibration, it store the calibration inside a txt file for be comfortable
    /// </summary>
	public class HumanoidCalibrationIO {

        /// <summary>
        /// Folder located in the Streaming Assets which contain all humanoid files.
        /// </summary>
        private string ASSET_PATH;

        /// <summary>
        /// Initializes a new instance of the <see cref="CYTATOR.Syverio.Tracker.HumanoidCalibrationIO"/> class.
        /// </summary>
        public HumanoidCalibrationIO() {
            // Calibration files are stored as <streaming
            // assets>/human_calibration_files/<AvatarName>/<Sexe>_<height F2>m.txt.
            ASSET_PATH = Application.streamingAssetsPath + "/human_calibration_files/";
        }


        /// <summary>
        /// Loads the calibration file.
        /// </summary>
        /// <returns>A list containing all bone structure datas</returns>
        public HashSet<BoneGoal> LoadCalibrationFile(CalibrationSettings settings){
			
			// Result
			var loadedHumanoidStruct = new HashSet<BoneGoal>();
			
			// Find calibration file
			var path = SearchCalibrationFile(settings);

			// If calibration file found...
			if(File.Exists(path))
            {
				// Create readstream with 128 bytes buffer (UTF8)
                using (StreamReader fileReader =
                    new StreamReader(
                            File.OpenRead(path)
							,System.Text.Encoding.UTF8
							, true, 128))
                {

				// Each line reads "<Bone> <x> <y> <z>"; any line that does not have exactly four
				// fields is ignored.
				string buffer;

                // For each lines
                while ((buffer = fileReader.ReadLine()) != null)
                {
                    // Lines are split on single spaces, so doubled spaces or tabs change the field
                    // count and the line is skipped.
                    var splitedLine = buffer.Split(' ');
					
					// If lines is an element list
					if(splitedLine.Length == 4)
                    {
                        // Convert HumanBodyBones from string
                        var boneType = ConvertHumanBoneFromString(splitedLine[0]);
						
						// try to convert Vector3 from array of string (separated by space)
						var vector = Vector3Extension.StringToVector3(splitedLine[1], splitedLine[2], splitedLine[3]);

                        // Append result
                        loadedHumanoidStruct.Add(new BoneGoal(boneType, vector));
					}
				}
                }

                // If no file exists the returned set is empty, so callers must handle a
                // calibration with no goals.
                Debug.Log("Calibration file used for "+settings.Sexe.ToString()+" ("+settings.Height.ToString("F2")+"m): "+Path.GetFileName(path)+" loaded.");
			}

			return loadedHumanoidStruct;
        }

        /// <summary>
        /// Searchs the best calibration file for the humanoid.
        /// </summary>
        /// <returns>The path of the file.</returns>
        /// <param name="cs">Calibration settings of an avatar.</param>
        private string SearchCalibrationFile(CalibrationSettings cs)
        {
            //Reassign ASSET_PATH just in case when Awake is not find in subclass.
            if (ASSET_PATH == null || ASSET_PATH.Length == 0)
            {
                ASSET_PATH = Application.streamingAssetsPath + "/human_calibration_files/";
            }

            // An empty return value makes File.Exists fail in LoadCalibrationFile, which then
            // returns an empty set.
            var path = ASSET_PATH + cs.AvatarName + "/";
            string completePath = "";

            //If folder don't exists
            if (!Directory.Exists(path))
            {
                Debug.Log("There isn't any calibration file for this avatar (" + cs.AvatarName + ").");
            }
            else
            {
                var availablitesFilesSize = FindAvailableCalibrationSizes(path, cs.Sexe);

                if (availablitesFilesSize != null && availablitesFilesSize.Count > 0)
                {

                    var bestCalibrationHeight = FindBestCalibrationSize(availablitesFilesSize, cs.Height);
                    // The file name uses the invariant culture so that a comma decimal separator
                    // never appears in it.
                    string fileName = cs.Sexe.ToString() + "_" + bestCalibrationHeight.ToString("F2", CultureInfo.InvariantCulture) + "m.txt";

                    completePath = path + fileName;
                }
			}
			return completePath;
		}

        /// <summary>
        /// Finds the available calibrations files
        /// </summary>
        /// <returns>List of available calibrations files (text).</returns>
        /// <param name="folder">Folder which contain calibrations files.</param>
        /// <param name="sexe">Sexe.</param>
        private List<float> FindAvailableCalibrationSizes(string folder, Sexe sexe)
        {
            // files we find there
            string[] files = Directory.GetFiles(folder, "*.txt");
            // calibration size over ALL files
            List<float> sizeVector = new List<float>();

            foreach (var file in files)
            {
                // File name contain sexe and size ?
                var fileName = Path.GetFileNameWithoutExtension(file);

                float result;

                // The height is read as the four characters after "<Sexe>_": for "Male_1.75m" that
                // is "1.75". Heights of 10 m or more would not fit that width.
                if (fileName.Contains(sexe.ToString())
                    && fileName.Length >= sexe.ToString().Length + 5
                    && float.TryParse(fileName.Substring(sexe.ToString().Length + 1, 4), NumberStyles.Number, CultureInfo.InvariantCulture, out result))
                {
                    
                    sizeVector.Add(result);
                }
            }

            return sizeVector;
        }


        /// <summary>
        /// Returns the available size closest to height. The list must not be empty; the caller
        /// checks this.
        /// </summary>
        private float FindBestCalibrationSize(List<float> sizes, float height)
        {
            // Ties keep the earliest size found: for height 1.70 with sizes 1.65 and 1.75, 1.65 is
            // chosen.
            float bestSize = sizes[0];
            float smallestDifferenceAmount = Math.Abs(height - sizes[0]);

            foreach(var size in sizes)
            {
                var difference = Math.Abs(height - size);
                if(difference < smallestDifferenceAmount)
                {
                    bestSize = size;
                    smallestDifferenceAmount = difference;
                }
            }

            return bestSize;
        }

        /// <summary>
        /// Generates the human size data calibration file.
        /// </summary>
        /// <param name="settings">Settings.</param>
        /// <param name="datas">Fonction which retrain calibration from humanoid.</param>
        public void GenerateHumanSizeData(CalibrationSettings settings, HashSet<BoneGoal> datas)
        {
           

            // Dans StreamingAssets
            string pathComponent = settings.Sexe.ToString()+"_"+settings.Height.ToString("F2", CultureInfo.InvariantCulture)+"m.txt";
			
			// ASSET_PATH is used here without the empty-value fallback that SearchCalibrationFile
			// applies.
			var path = ASSET_PATH + settings.AvatarName +"/";
            // Check if parent directory exist
            // Create it if not
            // pass to default folder if name is inconsistent
            path = CreateDirectory(path);			

			// The same sexe and height overwrite any existing file.
			var sw = File.CreateText(path + pathComponent);
			
			// each element of the strut
			foreach(var datItem in datas)
            {
				// Coordinates are written with four decimals using the current culture.
				var vecX = datItem.Position.x.ToString("F4");
				var vecY = datItem.Position.y.ToString("F4");
				var vecZ = datItem.Position.z.ToString("F4");
                                
				// One line per goal in the format that LoadCalibrationFile parses back.
				sw.WriteLine(datItem.Bone.ToString()+" "+vecX+" "+vecY+" "+vecZ);

			}
			
			sw.Close();

            Debug.Log("Calibration file generated {" + settings.Sexe.ToString() + " - " + settings.Height.ToString("F2") + "m}.");
        }

        /// <summary>
        /// Creates directory by checking if it's existing and create if not.
        /// From current Streaming Assets directory.
        /// </summary>
        /// <returns>The directory absolute path.</returns>
        /// <param name="completePath">Complete path with folder to create</param>
        public string CreateDirectory(string completePath)
        {
            try
            {
                if (!Directory.Exists(completePath))
                {
                    Directory.CreateDirectory(completePath);
                }
			}
			catch(IOException){
				// On an IO error while creating the avatar folder, the call falls back to a shared
				// folder and tries again.
				Debug.Log("CalibrationFileReader : Avatar's name is not valid to create folder. Using directory name : 'unknow_avatar'");

                //Request generation in another folder if directoy naming is unvalid.
                completePath = ASSET_PATH + "unknow_avatar/";
				//And retry creating folder 
				return CreateDirectory(completePath);
			}
			
			return completePath;
		}



        /// <summary>
        /// Converts a string to HumanBodyBones enum. String has to be tha exactly name of bone (case insenstive).
        /// </summary>
        /// <returns>The HumanBodyBones.</returns>
        /// <param name="bone">String referencing a bone.</param>
        private HumanBodyBones ConvertHumanBoneFromString(string bone)
        {
            // Case-insensitive match. An unknown bone name throws, which ends loading of the whole
            // file.
            return (HumanBodyBones)Enum.Parse(typeof(HumanBodyBones), bone, true);
		}
	}

    /// <summary>
    /// Calibration settings of an avatar which has to do its calibration
    /// </summary>
	public class CalibrationSettings
	{
        /// <summary>
        /// Name of the avatar
        /// </summary>
        public string       AvatarName;
        /// <summary>
        /// The height of an avatar
        /// </summary>
        public float        Height;
        /// <summary>
        /// The sexe of the avatar.
        /// </summary>
        public Sexe         Sexe;
	}

}
