/*
 * Chooses the data template for a project relation by its type: releases and packages get their
 * own settable templates, and any other type gets null.
 */
using System.Windows;
using System.Windows.Controls;
using VaultExplorer.Common.Wpf.ViewModels.Deletion.Project;

namespace VaultExplorer.Common.Wpf
{
    public class ProjectRelationTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ReleasesTemplate { get; set; }

        public DataTemplate PackagesTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // An item of another type throws InvalidCastException here; a null item passes the
            // cast and fails when Type is read.
            var projectRelation = (ProjectRelationViewModel)item;

            return projectRelation.Type switch
            {
                ProjectRelationType.Release => ReleasesTemplate,
                ProjectRelationType.Package => PackagesTemplate,
                _ => null
            };
        }
    }
}
