/*
 * A tree of catalog groups, each holding child groups and its own ServiceWizard list.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class ServiceCatalogGroup
    {
        public ServiceCatalogGroup()
        {
            Items = new List<ServiceCatalogGroup>();
            WizardItems = new List<ServiceWizard>();
            Count = 0;
        }
        public string Text { get; set; }

        public string Key { get; set; }
        public int Count { get; set; }

        public List<ServiceCatalogGroup> Items { get; set; }
        public List<ServiceWizard> WizardItems { get; set; }

        public void AddItem(string text, string key)
        {
            // Deduplicates by Text only, with a case-sensitive comparison. A second AddItem with
            // the same text but a different key is ignored, keeping the first key. Count is not
            // changed by adding.
            if (Items.Any(inner => inner.Text == text))
            {
                return;
            }
            Items.Add(new ServiceCatalogGroup { Text = text, Key = key });
        }
    }
}
