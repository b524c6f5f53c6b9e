#!/usr/bin/env bash
# Tests against the running site on the sample data (make test starts it); signed in to hospital H01.
U=http://127.0.0.1:8080/Modules/Basic/rpt/Basic_rpt_01.aspx
LOG=$(dirname "$0")/../src/App_Data/ErrorLog.txt
pass=0 fail=0
for i in $(seq 90); do curl -sf -o /dev/null -m 60 "$U" && break; sleep 1; done
get() { curl -s -m 60 "$U?$1"; }
# check NAME TEXT PATTERN [PATTERN that must not match]
check() {
  if printf '%s' "$2" | grep -qzE -- "$3" && ! { [ -n "$4" ] && printf '%s' "$2" | grep -qzE -- "$4"; }; then
    pass=$((pass + 1))
  else
    fail=$((fail + 1)); echo "FAIL: $1"; printf '%s\n' "$2" | head -c 600; echo
  fi
}

page=$(curl -s -m 60 "$U")
check "screen: the signed-in hospital's surgeries" "$page" 'source="[^"]*S01[^"]*Cardiology[^"]*S02[^"]*Orthopedics' 'S03'
check "screen: the grid's url, params and column" "$page" \
  'url="/Modules/Basic/rpt/Basic_rpt_01.aspx" params="[^"]*order[^"]*" column="[^"]*\{l10n_Basic_rpt_01.PATIENT_NAME\}'

row1='"PATIENT_ID":"P001","PATIENT_NAME":"Chen Mei","Trans_ID":"T001","GENDER":"Female","Doctor":"Dr. Lee","SGY_SURGERYNAME":"Cardiology","Date_of_Admission":"2026/01/05","Date_of_Discharge":"2026/01/10"'
check "loadJSon: page 0 in PATIENT_ID order" "$(get 'action=loadJSon&size=2&index=0&qrySGY_SURGERY=S01')" "^\[\{$row1\},\{\"PATIENT_ID\":\"P002\"[^]]*\}\]$"
check "loadJSon: page 1" "$(get 'action=loadJSon&size=2&index=1&qrySGY_SURGERYID=S01')" '^\[\{"PATIENT_ID":"P003"[^]]*\}\]$'
check "loadJSon: by name, this hospital only, ordered by name desc" \
  "$(get 'action=loadJSon&size=5&index=0&qrySGY_SURGERYNAME=Cardiology&order=%20order%20by%20PATIENT_NAME%20desc')" \
  '^\[\{"PATIENT_ID":"P003".*"P002".*"P001"[^]]*\}\]$' 'Zhang Hua|T005'
check "loadJSon: another hospital's surgery gives no rows" "$(get 'action=loadJSon&size=5&index=0&qrySGY_SURGERY=S03')" '^\{l10n_Common.noDataFound\}$'
check "loadJSon: more than column names falls back to the defaults" \
  "$(get 'action=loadJSon&size=1&index=0&qrySGY_SURGERY=S01&order=order%20by%201;delete%20from%20Patient&column=PATIENT_ID,(select%201)')" "^\[\{$row1\}\]$"
check "loadJSon: no filter at all" "$(get 'action=loadJSon&size=5&index=0')" '^\{l10n_Common.noDataFound\}$'
check "countJSon" "$(get 'action=countJSon&qrySGY_SURGERYNAME=Cardiology')" '^3$'
check "countJSon: no filter at all" "$(get 'action=countJSon')" '^0$'

check "doPreExport" "$(get 'action=doPreExport&qrySGY_SURGERYNAME=Cardiology')" '^\{"kind":"MSG_4","value":"S01","msg":"@l10n_Common.exportSuccess@"\}$'
xls=$(curl -s -m 60 -D - "$U?action=doExport&qrySGY_SURGERYID=S01")
check "doExport: the workbook, this hospital's admissions only" "$xls" \
  'filename=Patient_[0-9]{13}\.xls.*<Worksheet ss:Name="Basic">.*North Hospital.*Chen Mei.*Female.*T001.*Dr\. Lee.*Cardiology.*Wang Fang.*</Worksheet>'\
'.*<Worksheet ss:Name="Nursing_Encounter">.*Trans ID.*Nurse Name.*Care Level.*T002</Data></Cell><Cell><Data ss:Type="String">Betty</Data></Cell><Cell><Data ss:Type="String">High care.*</Workbook>$' 'T004|T005|T007|South Hospital|<html'
check "doPreExport: no matching surgery" "$(get 'action=doPreExport&qrySGY_SURGERY=S09')" '"kind":"MSG_2","msg":"@l10n_Common.exportFailed@.*@l10n_Common.noDataFound@"'
before=$(wc -l < "$LOG" 2>/dev/null || echo 0)
check "doExport: never pre-exported" "$(get 'action=doExport&qrySGY_SURGERYID=S02')" '^Object reference' 'Workbook|<html'
check "doExport: the error is logged" "$(tail -n +$((before + 1)) "$LOG")" 'doExport'

echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
