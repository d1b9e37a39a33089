/*
 * Reads plugin descriptors from a single XML configuration file in a folder, turning each Aspect
 * element into a descriptor. Missing child elements become empty strings or empty lists rather
 * than nulls, and any load failure is logged and yields the entries gathered so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities
{
	[Obsolete("TODO: should be deleted as not actually used!")]
	public class PluginDescriptor : IPluginDescriptor
	{
		public string GUID { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public bool IsPreview { get; set; }
		public string ImageFileName { get; set; }
		public string LocationFolder { get; set; }
		public string DllPath { get; private set; }
        public bool IsRefreshNeeded { get; set; }

		public List<string> ContentTypes
		{
			get { return contentTypes; }
		}

		public List<string> FolderTypes
		{
			get { return folderTypes; }
		}
		private readonly List<string> contentTypes = new List<string>();
		private readonly List<string> folderTypes = new List<string>();


		/// <summary>
		/// Built from LocationFolder, an Images subfolder and the file name, e.g. folder C:\P and
		/// logo.png give C:\P\Images\logo.png.
		/// </summary>
		public string ImageFullPath
		{
			get
			{
				return Path.Combine(this.LocationFolder, "Images", this.ImageFileName);
			}
		}

		[Obsolete]
		public static List<IPluginDescriptor> LoadData(string directory, string fileSearchPattern)
		{
			List<IPluginDescriptor> aspectViews = new List<IPluginDescriptor>();
			try
			{
				string[] files = Directory.GetFiles(directory, fileSearchPattern);
				string cfgFilePath;

				// Exactly one matching file is required; zero or several matches log the condition
				// and return an empty list.
				if (files.Length == 1)
				{
					cfgFilePath = files[0];
				}
				else
				{
					Logger.Debug(@"Can't load xml document with pattern {0} in directory {1}", fileSearchPattern, directory);
					return aspectViews;
				}


				XElement xAspectViews;
				// A malformed or unreadable XML file is logged and gives an empty list instead of
				// propagating the exception.
				try
				{
					xAspectViews = XElement.Load(cfgFilePath);
				}
				catch (Exception ex)
				{
					Logger.Debug(ex);
					return aspectViews;
				}

				// Descendants finds Aspect elements at any depth, not only direct children of the
				// root.
				var aspects = xAspectViews.Descendants("Aspect").ToList();

				foreach (var aspect in aspects)
				{
					PluginDescriptor au = new PluginDescriptor();
					var element = aspect.Elements("GUID").FirstOrDefault();
					if (element != null)
					{
						au.GUID = element.Value;
					}
					else
					{
						au.GUID = string.Empty;
					}
					element = aspect.Elements("DisplayName").FirstOrDefault();
					if (element != null)
					{
						au.DisplayName = element.Value;
					}
					else
					{
						au.DisplayName = string.Empty;
					}
					element = aspect.Elements("Description").FirstOrDefault();
					if (element != null)
					{
						au.Description = element.Value;
					}
					else
					{
						au.Description = string.Empty;
					}

					// Preview is off when absent or empty, and off for the text 0 after trimming;
					// any other text, e.g. 1, false or a lone space, turns it on.
					element = aspect.Elements("Preview").FirstOrDefault();
					bool previewOn = false;
					if (element != null && !string.IsNullOrEmpty(element.Value))
						previewOn = !element.Value.Trim().Equals("0");
					au.IsPreview = previewOn;

					element = aspect.Elements("ImageSrc").FirstOrDefault();
					if (element != null)
					{
						au.ImageFileName = element.Value;
					}
					else
					{
						au.ImageFileName = string.Empty;
					}
					// Values are split on commas without trimming, so "a, b" yields "a" and " b";
					// empty pieces from ",," are dropped.
					au.ContentTypes.Clear();
					element = aspect.Elements("ContentTypes").FirstOrDefault();
					if (element != null && !string.IsNullOrWhiteSpace(element.Value))
					{
						au.ContentTypes.AddRange(element.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
					}
					au.FolderTypes.Clear();
					element = aspect.Elements("FolderTypes").FirstOrDefault();
					if (element != null)
					{
						au.FolderTypes.AddRange(element.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
					}
					// Storing the search directory here is what lets ImageFullPath resolve the
					// image beside the configuration file.
					au.LocationFolder = directory;

					aspectViews.Add(au);
				}
			}
			catch (Exception ex)
			{
				Logger.Debug(ex);
			}
			return aspectViews;
		}
	}
}
