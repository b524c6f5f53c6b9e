<%@ Page Language="C#" Inherits="Modules_Basic_rpt_Basic_rpt_01" %>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>02-05-01 Patients by surgery</title>
  <style>td, th { border: 1px solid #999; padding: 2px 6px; } table { border-collapse: collapse; }</style>
</head>
<body>
  <div id="qrySGY_SURGERY" runat="server">Surgery </div>
  <button type="button" onclick="query()">Query</button>
  <button type="button" onclick="exportExcel()">Export</button>
  <p id="message"></p>
  <div id="Basic_rpt_01" runat="server"></div>
  <button type="button" id="previous" onclick="load(pageIndex - 1)" disabled>Previous</button>
  <span id="pageInfo"></span>
  <button type="button" id="next" onclick="load(pageIndex + 1)" disabled>Next</button>
  <script>
    var l10n_Common = { noDataFound: 'No data found', exportSuccess: 'The workbook is ready', exportFailed: 'Export failed' };
    var l10n_Basic_rpt_01 = { PATIENT_ID: 'Patient ID', PATIENT_NAME: 'Patient name', Trans_ID: 'Trans ID', GENDER: 'Gender',
      Doctor: 'Doctor', SGY_SURGERYNAME: 'Surgery', Date_of_Admission: 'Admitted', Date_of_Discharge: 'Discharged' };

    // {l10n_X.key} and @l10n_X.key@ to their text
    function l10n(s) {
      return String(s).replace(/\{(l10n_\w+)\.(\w+)\}|@(l10n_\w+)\.(\w+)@/g, function (m, d1, k1, d2, k2) {
        var d = window[d1 || d2];
        return d && d[k1 || k2] || m;
      });
    }

    var filter = document.getElementById('qrySGY_SURGERY'), grid = document.getElementById('Basic_rpt_01');
    var columns = JSON.parse(grid.getAttribute('column')), params = JSON.parse(grid.getAttribute('params'));
    var select = document.createElement('select');
    if (filter.getAttribute('firstempty') == 'true') select.add(new Option('', ''));
    JSON.parse(filter.getAttribute('source')).forEach(function (o) { select.add(new Option(o.text, o.value)); });
    filter.appendChild(select);

    var pageSize = 10, pageIndex = 0, count = 0;

    function get(action, more, done) {
      var xhr = new XMLHttpRequest();
      // params' values come URL-encoded from the page
      xhr.open('GET', grid.getAttribute('url') + '?action=' + action + '&qrySGY_SURGERY=' + encodeURIComponent(select.value)
        + '&column=' + params.column + '&order=' + params.order + more);
      xhr.onload = function () { done(xhr.responseText); };
      xhr.send();
    }

    function query() {
      get('countJSon', '', function (text) {
        count = parseInt(text, 10) || 0;
        load(0);
      });
    }

    function load(index) {
      get('loadJSon', '&size=' + pageSize + '&index=' + index, function (text) {
        var rows = null;
        try { rows = JSON.parse(text); } catch (e) { }
        document.getElementById('message').textContent = Array.isArray(rows) ? '' : l10n(text);
        pageIndex = index;
        var table = document.createElement('table'), tr = table.insertRow();
        columns.forEach(function (c) { tr.appendChild(document.createElement('th')).textContent = l10n(c.title); });
        (Array.isArray(rows) ? rows : []).forEach(function (row) {
          tr = table.insertRow();
          columns.forEach(function (c) { tr.insertCell().textContent = row[c.field] == null ? '' : row[c.field]; });
        });
        grid.replaceChildren(table);
        document.getElementById('previous').disabled = index <= 0;
        document.getElementById('next').disabled = (index + 1) * pageSize >= count;
        document.getElementById('pageInfo').textContent = 'Page ' + (index + 1) + ' of ' + Math.max(1, Math.ceil(count / pageSize)) + ' (' + count + ')';
      });
    }

    function exportExcel() {
      get('doPreExport', '', function (text) {
        var msg = JSON.parse(text);
        if (msg.kind == 'MSG_4') {
          location.href = grid.getAttribute('url') + '?action=doExport&qrySGY_SURGERYID=' + encodeURIComponent(msg.value);
        } else {
          document.getElementById('message').innerHTML = l10n(msg.msg);
        }
      });
    }
  </script>
</body>
</html>
