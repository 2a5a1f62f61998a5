/*
 * Downloads the RSS document at the NewsLocation of freshly read settings. It takes the title and
 * link of at most the first four item elements, writes them into the view model's numbered news
 * properties and then shows the news area. Any failure, from download to XML parse, is swallowed
 * and leaves NewsVisible unchanged.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Xml.Linq;
using BelviLix.PluginManager.PluginManagerWPF.ViewModels;

namespace BelviLix.PluginManager.PluginManagerWPF.Utils
{
    /// <summary>
    /// Loads the news feed (RSS, from the settings' NewsLocation) into the four news lines of the plug-in list.
    /// </summary>
    public class RSSFeedWorker
    {
        private readonly UpdateItemsVM viewModel;

        public RSSFeedWorker(UpdateItemsVM viewModel)
        {
            this.viewModel = viewModel;
        }

        public void LoadRSSFeed()
        {
            try
            {
                string feed;
                using (var client = new HttpClient())
                {
                    // A new SettingsStorage reads the settings file again, so a NewsLocation saved
                    // since startup is used. The download blocks the caller until it ends.
                    feed = client.GetStringAsync(new SettingsStorage().NewsLocation).GetAwaiter().GetResult();
                }

                // Descendants finds item elements at any depth. A missing title or link becomes
                // null.
                var items = XDocument.Parse(feed).Descendants("item")
                    .Select(i => new { Title = (string)i.Element("title"), Link = (string)i.Element("link") })
                    .Take(4).ToList();
                // Fewer than four items leave the higher-numbered lines as they were; for example,
                // two items set only RSS1 and RSS2.
                if (items.Count > 0) { viewModel.RSS1 = items[0].Title; viewModel.RSSUri1 = items[0].Link; }
                if (items.Count > 1) { viewModel.RSS2 = items[1].Title; viewModel.RSSUri2 = items[1].Link; }
                if (items.Count > 2) { viewModel.RSS3 = items[2].Title; viewModel.RSSUri3 = items[2].Link; }
                if (items.Count > 3) { viewModel.RSS4 = items[3].Title; viewModel.RSSUri4 = items[3].Link; }
                // Reached whenever download and parse succeed, even with zero items.
                viewModel.NewsVisible = Visibility.Visible;
            }
            catch (Exception)
            {
                // no news: the news area stays hidden
            }
        }
    }
}
